/*
 * GameModeBase holds the current mode state and the room's event notifier. It broadcasts each
 * state change to every player controller on the player's team and on the enemy teams.
 * GameModeManager is created after login; its Awake creates any missing room, skill-trigger and
 * camera singletons and loads the fight UI. StartMode then picks the endless or solo mode and
 * calls Init, which needs RoomDataManager to already exist. Update hands the mode the whole
 * seconds of Time.time on every frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏模式：状态、事件（房间的 Notify）、任务结束、角色死亡、结束游戏
/// </summary>
public class GameModeBase
{
    public enum ModeState
    {
        Start,
        MissionStart,
        MissionEnd,
        End,
    }

    protected ModeState _modeState;
    protected EventNotifyBase<ushort> _notify;
    protected int _playerIndex;
    /// <summary>
    /// Each call returns the current value and then increments it: 3000, 3001, 3002 and so on.
    /// </summary>
    private int _renderQ = 3000;

    public ModeState CurModeState
    {
        get { return _modeState; }
    }

    public EventNotifyBase<ushort> Notify
    {
        get { return _notify; }
    }

    public virtual void Init()
    {
        // RoomDataManager.instance is guaranteed by GameModeManager.Awake, which runs before
        // StartMode.
        _notify = RoomDataManager.instance.Notify;
        LoadUI();
    }

    protected virtual void LoadUI()
    {
    }

    protected virtual void GameStart(object[] data)
    {
    }

    public virtual void MissionEnd()
    {
    }

    protected virtual void AddNotify()
    {
    }

    protected virtual void PlayerDie(string playerId)
    {
    }

    public virtual void GameOver()
    {
        _modeState = ModeState.End;
        NotifyModeState();
    }

    /// <summary>
    /// 离开游戏：清掉所有计时器
    /// </summary>
    public virtual void ExitGame()
    {
        TimerSystem.Inst.RemoveAllModeList();
    }

    /// <summary>
    /// 每帧由 GameModeManager 调用
    /// </summary>
    public virtual void GameCountDownEverySec(int nowTime)
    {
    }

    public void SetModeState(ModeState state)
    {
        _modeState = state;
        NotifyModeState();
    }

    /// <summary>
    /// 把模式状态告诉房间里的每个角色
    /// </summary>
    protected void NotifyModeState()
    {
        // Teammates and enemies are walked separately, so every character in the room receives the
        // state, boxed as the event argument.
        foreach (PlayerCtrl p in RoomDataManager.instance.GetTeamPlayerCtrl(RoomDataManager.PlayerTeam))
        {
            p.Notify.broadcast((ushort)E_NetwordEventId.E_NetEvent_ModeState, _modeState);
        }
        foreach (PlayerCtrl p in RoomDataManager.instance.GetEnemiesByTeamID(RoomDataManager.PlayerTeam))
        {
            p.Notify.broadcast((ushort)E_NetwordEventId.E_NetEvent_ModeState, _modeState);
        }
    }

    /// <summary>
    /// 血条的渲染顺序，每次取一个新的
    /// </summary>
    public int GetRenderQ()
    {
        return _renderQ++;
    }
}

/// <summary>
/// 单机模式：带复活次数
/// </summary>
public class GameModeBasic : GameModeBase
{
    public int ReviveCount;
}

/// <summary>
/// 网络事件（在角色的 Notify 上）
/// </summary>
public enum E_NetwordEventId : ushort
{
    /// <summary>
    /// These numbers are event keys on each character's Notify, so they must not collide with other
    /// ushort ids used there.
    /// </summary>
    E_NetEvent_FightState = 321,
    E_NetEvent_ModeState = 322,
}

public static class MyNotify
{
    public static class Type
    {
        /// <summary>
        /// 首领受伤（在模式的 Notify 上，参数为血量）
        /// </summary>
        public const ushort EVENT_UNPACK_BOSS_DAMAGE = 331;
    }
}

/// <summary>
/// 游戏模式管理：战斗界面、房间、技能触发器管理和相机，开始单机或无尽模式，每帧驱动模式
/// </summary>
public class GameModeManager : MonoBehaviour
{
    public static GameModeManager Instance;

    public GameModeBase GameMode;
    public MissionManager CurMission;
    public UIFightBase UIFightBase;
    public Transform UIRoot;
    public Transform Canvas2D;

    private void Awake()
    {
        Instance = this;
        // Each singleton is created only when missing, so a scene that already holds one keeps it.
        if (RoomDataManager.instance == null)
        {
            new GameObject("RoomDataManager").AddComponent<RoomDataManager>();
        }
        if (SkillTrigger.SkillTriggerManager.Instance == null)
        {
            new GameObject("SkillTriggerManager").AddComponent<SkillTrigger.SkillTriggerManager>();
        }
        GameObject canvas = Instantiate(Resources.Load<GameObject>("UI/UIFight"));
        canvas.name = "UIFight";
        UIRoot = canvas.transform;
        // The 2D canvas and the UI root are the same transform.
        Canvas2D = canvas.transform;
        UIFightBase = canvas.GetComponentInChildren<UIFightBase>(true);
        if (GameCamera.instance == null)
        {
            Instantiate(Resources.Load<GameObject>("GameCamera")).name = "GameCamera";
        }
    }

    /// <summary>
    /// 开始一个模式
    /// </summary>
    public void StartMode(RoomType type)
    {
        GameDataManager.RoomType = type;
        // Every room type other than BlateEndless gets the solo mode.
        GameMode = type == RoomType.BlateEndless ? (GameModeBase)new GameModeEndless() : new GameModeSolo();
        GameMode.Init();
    }

    private void Update()
    {
        if (GameMode != null)
        {
            // The cast truncates, so 2.9 seconds passes 2, and the same value repeats on every
            // frame within that second.
            GameMode.GameCountDownEverySec((int)Time.time);
        }
    }
}
