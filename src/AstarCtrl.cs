/*
 * Sets up a pathfinding-driven character in Init. It registers network event handlers, adds a
 * trigger capsule, a Seeker with an AIPathComponent and a kinematic Rigidbody, and loads a model
 * chosen from monster data or character type. It then fills health, registers the controller with
 * the room and attaches an HP bar. Init must run before the controller is used, because it creates
 * every added component and sets InitDown only as its last step.
 */
using UnityEngine;
using Pathfinding;

public class AstarCtrl : PlayerCtrl
{
    public override void Init(PlayerPrivateData ppData, MonsterData monster)
    {
        this.ppData = ppData;
        _notify = new EventNotifyBase<ushort>();
        // Both handlers are registered on the notifier before NetSyncBase receives it.
        _notify.add<AI.AIFightState>((ushort)E_NetwordEventId.E_NetEvent_FightState, SetFightState);
        _notify.add<GameModeBase.ModeState>((ushort)E_NetwordEventId.E_NetEvent_ModeState, SetModeState);
        _netSync = new NetSyncBase(_notify, this);

        HasDead = false;
        CapsuleCollider collider = gameObject.AddComponent<CapsuleCollider>();
        collider.isTrigger = true;
        collider.center = Vector3.up;
        // Bosses get a trigger radius of 0.8 × BaseRadius and all other types 0.4 ×, so BaseRadius
        // 2 gives 1.6 against 0.8.
        collider.radius = characterType == CharacterType.Boss ? ppData.BaseRadius * 0.8f : ppData.BaseRadius * 0.4f;
        collider.height = 2;
        CtrlController = collider;

        gameObject.AddComponent<Seeker>();
        AIPathComponent aiPath = gameObject.AddComponent<AIPathComponent>();
        aiPath.slowWhenNotFacingTarget = false;
        aiPath.height = collider.height;
        aiPath.slowdownDistance = 0f;
        aiPath.endReachedDistance = 0f;
        aiPath.rotationSpeed = 1080;
        aiPath.Init(this);
        aiPath.maxAcceleration = 9999;

        // The body is kinematic and has no gravity, so forces never move it; X and Z rotation are
        // frozen as well.
        Rigidbody rigid = gameObject.AddComponent<Rigidbody>();
        rigid.useGravity = false;
        rigid.isKinematic = true;
        rigid.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

        if (ppData.MonsterId > 0)
        {
            MonsterData md = RefMonsterList.Instance.Get(ppData.MonsterId);
            if (md != null && !string.IsNullOrEmpty(md.AIIds))
            {
                // AI ids are separated by '|'; the first id equal to 103 moves the object to layer
                // 19 and ends the scan.
                var ais = ValueParseTool.ToStrs(md.AIIds, '|');
                for (int i = 0, len = ais.Length; i < len; i++)
                {
                    if (ais[i].Equals("103"))
                    {
                        gameObject.layer = 19;
                        break;
                    }
                }
            }
            string model = md != null ? md.Model : "Monster_5";
            if (ppData.MonsterId == 1)
            {
                // For monster id 1, a Range(0,100) roll of 50 or more swaps the model to Zombie2.
                if (RandomTool.Range(0, 100) >= 50)
                {
                    model = "Zombie2";
                }
            }
            LoadModel(md != null ? model : "Monster_5");
        }
        else if (characterType == CharacterType.Ghost)
        {
            LoadModel(monster != null ? monster.Model : "Monster_5");
        }
        else
        {
            LoadModel(GameDataManager.GetRoleModeName());
        }

        var renderQ = GameModeManager.Instance.GameMode.GetRenderQ();
        modelEntity.SetMaterialRenderQ(2500);
        renderQ = GameModeManager.Instance.GameMode.GetRenderQ();

        ppData.BaseCtrl = this;
        // AiLevel is forced into 1–5, so 0 becomes 1 and 7 becomes 5.
        AiLevel = Mathf.Clamp(AiLevel, 1, 5);
        isRobot = ppData.isRobot;
        moveSpeedDefault = ppData.MoveSpeed;
        // Max health is the base value scaled by the HP percentage bonus and rounded, so 200 with
        // a 0.25 bonus gives 250; health starts full.
        health = MaxHealth = Mathf.RoundToInt(ppData.playerMaxHealth * (1 + _totalAddition.Add.PlayerHpPer));
        if (OwnerID == GameDataManager.PlayerID)
        {
            GameModeManager.Instance.UIFightBase.RoleState.SetRoleHp(MaxHealth);
        }
        RoomDataManager.instance.AddPlayer(this);

        transform.localScale = Vector3.one;
        transform.position = new Vector3(transform.position.x, 1.69f, transform.position.z);

        // Drop characters only change layer and get no HP bar. Monsters get a screen-space bar
        // when they are Call or DivisionBoss and otherwise a 3D bar that uses the queried render
        // queue. Other characters get no bar here.
        if (characterType == CharacterType.Drop)
        {
            gameObject.layer = 17;
        }
        else if (ppData.MonsterId > 0)
        {
            if (characterType == CharacterType.Call || characterType == CharacterType.DivisionBoss)
            {
                _hp = HpUIRoot.Instance.Get(OwnerID);
                _hp.Init(this);
            }
            else
            {
                _hp = HpUIRoot_3D.Instance.Get(OwnerID, renderQ);
                _hp.Init(this);
            }
        }
        InitDown = true;
    }
}
