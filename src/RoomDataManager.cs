/*
 * Keeps the characters in a room and answers queries about them. CreateCtrl makes the local
 * player, while CreateMonster and CreateGhost share Create, which builds the object, initialises
 * its data and learns skills and AI. Queries run only over ctrls added through AddPlayer and skip
 * null entries. OnCtrlDied broadcasts through Notify before removing the ctrl.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 房间里的角色：建立主角、怪物和鬼魂，按 id、队伍和技能目标查找，广播死亡
/// </summary>
public class RoomDataManager : MonoBehaviour
{
    /// <summary>
    /// 主角的队伍，怪物在 MonsterTeam
    /// </summary>
    public const int PlayerTeam = 1;
    public const int MonsterTeam = 2;

    public static RoomDataManager instance;

    /// <summary>
    /// Listeners are keyed by RoomProtocal values.
    /// </summary>
    public EventNotifyBase<ushort> Notify = new EventNotifyBase<ushort>();

    /// <summary>
    /// Create and CreateCtrl do not add here; only AddPlayer does.
    /// </summary>
    private List<PlayerCtrl> _players = new List<PlayerCtrl>();
    /// <summary>
    /// Shared by monsters and ghosts, so ids are unique per manager: Monster_1, Ghost_2, Monster_3.
    /// </summary>
    private int _nextId;

    private void Awake()
    {
        instance = this;
    }

    public void AddPlayer(PlayerCtrl ctrl)
    {
        // Duplicates are ignored.
        if (!_players.Contains(ctrl))
        {
            _players.Add(ctrl);
        }
    }

    public PlayerCtrl GetPlayerCtrl(string ownerId)
    {
        // Returns null when no ctrl has that id.
        return _players.Find(p => p != null && p.OwnerID == ownerId);
    }

    public PlayerCtrl GetGamePlayer(string ownerId)
    {
        return GetPlayerCtrl(ownerId);
    }

    /// <summary>
    /// 建立主角：id 为玩家 id；由模式用它的数据 Init
    /// </summary>
    public PlayerCtrl CreateCtrl(string name)
    {
        GameObject go = new GameObject(name);
        go.layer = (int)LayerEnum.MonsterLayer;
        PlayerCtrl ctrl = go.AddComponent<AstarCtrl>();
        ctrl.OwnerID = GameDataManager.PlayerID;
        ctrl.characterType = CharacterType.Player;
        // Replaces any earlier local player.
        PlayerCtrl.LocalPlayerInstance = ctrl;
        return ctrl;
    }

    /// <summary>
    /// 建立怪物：hp 为 0 时用表里的血量；normal 为 false 的是首领一类；学会表里的技能，带 AI
    /// </summary>
    public PlayerCtrl CreateMonster(MonsterData monster, Vector3 pos, Vector3 euler, int hp = 0, bool normal = true)
    {
        // Table Type 1 always makes a Boss whatever normal says; otherwise normal chooses Monster
        // or DivisionBoss.
        CharacterType type = monster.Type == 1 ? CharacterType.Boss : (normal ? CharacterType.Monster : CharacterType.DivisionBoss);
        // An hp of 0 or less uses the table value; hp 500 overrides it.
        return Create(monster, "Monster_" + (++_nextId), MonsterTeam, monster.Attack, hp > 0 ? hp : monster.Hp, type, pos, euler);
    }

    /// <summary>
    /// 建立鬼魂：属于 side 队
    /// </summary>
    public PlayerCtrl CreateGhost(int side, MonsterData monster, Vector3 pos, Vector3 euler)
    {
        return Create(monster, "Ghost_" + (++_nextId), side, monster.Attack, monster.Hp, CharacterType.Ghost, pos, euler);
    }

    private PlayerCtrl Create(MonsterData monster, string ownerId, int team, int attack, int hp, CharacterType type, Vector3 pos, Vector3 euler)
    {
        GameObject go = new GameObject(ownerId);
        // Only Boss uses the boss layer; DivisionBoss and ghosts use the monster layer.
        go.layer = type == CharacterType.Boss ? (int)LayerEnum.BossLayer : (int)LayerEnum.MonsterLayer;
        go.transform.position = pos;
        go.transform.eulerAngles = euler;
        PlayerCtrl ctrl = go.AddComponent<AstarCtrl>();
        ctrl.OwnerID = ownerId;
        ctrl.characterType = type;
        ctrl.Init(new PlayerPrivateData
        {
            MonsterId = monster.ID,
            TeamID = team,
            Attack = attack,
            playerMaxHealth = hp,
            MoveSpeed = monster.MoveSpeed,
            ModelRadius = monster.Radius,
            BaseRadius = monster.Radius,
        }, monster);
        // Skills and AI ids are '|'-separated and applied only after Init.
        foreach (string skill in ValueParseTool.ToStrs(monster.Skills, '|'))
        {
            ctrl.SkillComponent.AddSkill(skill, true);
        }
        ctrl.InitMonsterAI(ValueParseTool.ToStrs(monster.AIIds, '|'));
        Debug.Log(ownerId + " (" + monster.Name + ", hp " + ctrl.Health + ") appears at " + pos);
        return ctrl;
    }

    /// <summary>
    /// 角色死亡：广播，然后移出房间
    /// </summary>
    public void OnCtrlDied(CharacterBaseCtrl ctrl, string killerId)
    {
        Debug.Log(ctrl.OwnerID + " dies");
        // 广播时死者还在房间里，监听者能按 id 找到它
        Notify.broadcast(RoomProtocal.UpdatePlayer_Died, ctrl.OwnerID);
        if (ctrl.ppData.TeamID == MonsterTeam)
        {
            // Only monster-team deaths also report position and score.
            Notify.broadcast(RoomProtocal.UpdateMonster_Died, ctrl.SelfTrans.position, ctrl.ppData.PlayerScore);
        }
        _players.Remove(ctrl as PlayerCtrl);
    }

    /// <summary>
    /// target 相对 ctrl 是否为 type（敌人、队友）；以自己为目标放的伤害技能（Self_35）打的是敌人
    /// </summary>
    public bool IsTarget(CharacterBaseCtrl ctrl, CharacterBaseCtrl target, SkillTargetEnum type)
    {
        // Teammate means the same side, which includes ctrl itself; every other type means a
        // different side.
        return type == SkillTargetEnum.Teammate ? target.SideID == ctrl.SideID : target.SideID != ctrl.SideID;
    }

    /// <summary>
    /// 活着的、相对 ctrl 为 type 的角色
    /// </summary>
    public List<CharacterBaseCtrl> GetCtrls(CharacterBaseCtrl ctrl, SkillTargetEnum type)
    {
        List<CharacterBaseCtrl> list = new List<CharacterBaseCtrl>();
        foreach (PlayerCtrl p in _players)
        {
            if (p != null && !p.HasDead && IsTarget(ctrl, p, type))
            {
                list.Add(p);
            }
        }
        return list;
    }

    public List<PlayerPrivateData> GetPlayersBySkillTarget(int teamId, string ownerId, SkillTargetEnum type, bool onlyLive)
    {
        List<PlayerPrivateData> list = new List<PlayerPrivateData>();
        foreach (PlayerCtrl p in _players)
        {
            if (p == null || (onlyLive && p.HasDead))
            {
                continue;
            }
            // Enemy: another side; Teammate: same side excluding ownerId; any other type: only
            // ownerId's own ctrl.
            bool match = type == SkillTargetEnum.Enemy ? p.SideID != teamId : (type == SkillTargetEnum.Teammate ? p.SideID == teamId && p.OwnerID != ownerId : p.OwnerID == ownerId);
            if (match)
            {
                list.Add(p.ppData);
            }
        }
        return list;
    }

    public List<PlayerCtrl> GetTeamPlayerCtrl(int teamId)
    {
        // Both team queries skip dead ctrls and compare SideID, not ppData.TeamID.
        return _players.FindAll(p => p != null && !p.HasDead && p.SideID == teamId);
    }

    public List<PlayerCtrl> GetEnemiesByTeamID(int teamId)
    {
        return _players.FindAll(p => p != null && !p.HasDead && p.SideID != teamId);
    }
}
