/*
 * Represents the player and monsters: health, additions, and buff, skill and move components
 * created on first use. While the character is alive, Update ticks buffs, AI, skills and movement
 * in that order. OnDamage turns incoming effects into buffs, then, unless Invincible, lowers
 * health and calls OnDeath at zero. OnDeath fires death passives, clears buffs and active skills,
 * reports to the room, and destroys characters other than the player. PlayerCtrl adds the landing
 * fall, joystick movement, equipment, rebirth and save resume, and ModelEntity supplies the
 * animator and attach points and forwards animation events through Notify.
 */
using System.Collections.Generic;
using EventT;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 角色的私有数据：怪物 id、攻击、血量、半径、队伍
/// </summary>
public class PlayerPrivateData
{
    /// <summary>
    /// 主角的基础血量
    /// </summary>
    public const int BaseHealth = 100;

    public string PlayerID;
    public int MonsterId;
    public int TeamID;
    public bool AutoSkillAI;
    public int PassivePoint;
    public int Attack;
    /// <summary>
    /// This field also serves as the live maximum through the MaxHealth setter, and Init overwrites
    /// it with the boosted value.
    /// </summary>
    public int playerMaxHealth;
    public float MoveSpeed;
    /// <summary>
    /// Init sizes the capsule collider from this value, never below 0.1.
    /// </summary>
    public float ModelRadius;
    public float BaseRadius;
    public float ExpPercent;
    public int PlayerScore;
    public bool isRobot;
    public Vector3 BuffOffset;
    public CharacterBaseCtrl BaseCtrl;
}

/// <summary>
/// 角色：血量、伤害、死亡、buff、技能和事件
/// </summary>
public class CharacterBaseCtrl : MonoBehaviour
{
    /// <summary>
    /// 目标变化事件
    /// </summary>
    public const ushort TargetChange = 113;

    public string OwnerID;
    public PlayerPrivateData ppData;
    public CharacterType characterType;
    public ModelEntity modelEntity;
    public bool HasDead;
    /// <summary>
    /// Init sets this to a CapsuleCollider, and AiComponent casts it back to that type.
    /// </summary>
    public Collider CtrlController;
    /// <summary>
    /// 状态计数：大于 0 表示处于该状态
    /// </summary>
    public int[] playerStateNum = new int[32];
    public Vector3 MoveForward = Vector3.forward;
    public Quaternion MoveRotation = Quaternion.identity;
    public bool LockRotateWhenMove;
    /// <summary>
    /// 技能定住移动时为 true（SkillTrigger_AttackMoveHolding）
    /// </summary>
    public bool MoveHolding;
    public bool IsGround = true;
    public float moveSpeedDefault;
    public int AiLevel;
    public bool isRobot;
    public bool InitDown;

    /// <summary>
    /// The notifier is created with the object, so models and passives can subscribe before Init
    /// runs.
    /// </summary>
    protected EventNotifyBase<ushort> _notify = new EventNotifyBase<ushort>();
    protected int health;
    protected TotalAddition _totalAddition = new TotalAddition();
    protected HpBar _hp;
    protected NetSyncBase _netSync;
    private BuffManager _buffManager;
    private SkillComponent_Normal _skillComponent;
    private MoveComponent _moveComponent;
    private AiComponent _aiComponent;
    private Animator _characterAni;

    public EventNotifyBase<ushort> Notify
    {
        get { return _notify; }
    }

    public int Health
    {
        get { return health; }
    }

    /// <summary>
    /// 最大血量：就是私有数据的 playerMaxHealth
    /// </summary>
    public int MaxHealth
    {
        get { return ppData.playerMaxHealth; }
        set { ppData.playerMaxHealth = value; }
    }

    public int SideID
    {
        get { return ppData.TeamID; }
    }

    public Transform SelfTrans
    {
        get { return transform; }
    }

    /// <summary>
    /// 身体特效挂点
    /// </summary>
    public Transform TranFx
    {
        get { return modelEntity != null ? modelEntity.Transform_FXParent : transform; }
    }

    /// <summary>
    /// 环绕特效挂点
    /// </summary>
    public Transform TranSurroundFxStay
    {
        get { return transform; }
    }

    public Transform TranBone
    {
        get { return TranFx; }
    }

    public TotalAddition TotalAddition
    {
        get { return _totalAddition; }
    }

    /// <summary>
    /// 头上的血条
    /// </summary>
    public HpBar Hp
    {
        get { return _hp; }
    }

    // 组件在第一次用到时建立（Init 之后，事件挂在 Init 建立的 Notify 上）
    public BuffManager BuffManager
    {
        // Update ticks only components that already exist, so a component nothing has asked for
        // does no per-frame work.
        get { return _buffManager ?? (_buffManager = new BuffManager(this)); }
    }

    public SkillComponent_Normal SkillComponent
    {
        get
        {
            if (_skillComponent == null)
            {
                _skillComponent = new SkillComponent_Normal();
                // The skill component starts with no skills; they are added later through
                // AddSkill.
                _skillComponent.Init(this, new string[0]);
            }
            return _skillComponent;
        }
    }

    public MoveComponent MoveComponent
    {
        get
        {
            if (_moveComponent == null)
            {
                _moveComponent = new MoveComponent_Normal();
                _moveComponent.Init(this);
            }
            return _moveComponent;
        }
    }

    public AiComponent AiComponent
    {
        get { return _aiComponent; }
    }

    /// <summary>
    /// 当前播放动作的 Animator（变羊时换成羊的）
    /// </summary>
    public Animator characterAni
    {
        // An animator assigned here takes priority over the model's own, and Base_RefreshState
        // clears it when the sheep state ends.
        get { return _characterAni != null ? _characterAni : (modelEntity != null ? modelEntity.Animator : null); }
        set { _characterAni = value; }
    }

    public Animator Animator
    {
        get { return characterAni; }
    }

    /// <summary>
    /// 移动速度，加上加成
    /// </summary>
    public float MoveSpeed
    {
        // For example, a default speed of 5 with PlayerSpeedPer 0.2 gives 6, while a total of -1
        // gives 0.
        get { return moveSpeedDefault * (1 + _totalAddition.Add.PlayerSpeedPer); }
    }

    /// <summary>
    /// 攻击力，加上加成
    /// </summary>
    public float Attack
    {
        // For example, a base of 50 with AddAttack 0.1 gives 55.
        get { return ppData.Attack * (1 + _totalAddition.Add.AddAttack); }
    }

    /// <summary>
    /// 用私有数据和怪物表行（主角为 null）初始化：模型、碰撞体、血量，加入房间
    /// </summary>
    public virtual void Init(PlayerPrivateData ppData, MonsterData monster)
    {
        this.ppData = ppData;
        ppData.BaseCtrl = this;
        HasDead = false;
        // A null monster means the player, whose model name comes from the game data.
        LoadModel(monster != null ? monster.Model : GameDataManager.GetRoleModeName());
        CapsuleCollider collider = gameObject.AddComponent<CapsuleCollider>();
        collider.isTrigger = true;
        collider.center = Vector3.up;
        // For example, a ModelRadius of 0 still gives a radius of 0.1.
        collider.radius = Mathf.Max(0.1f, ppData.ModelRadius);
        CtrlController = collider;
        // Unity needs a rigidbody for the trigger collider to raise trigger events. Making it
        // kinematic with no gravity leaves movement to the transform.
        Rigidbody rigid = gameObject.AddComponent<Rigidbody>();
        rigid.useGravity = false;
        rigid.isKinematic = true;
        moveSpeedDefault = ppData.MoveSpeed;
        // This writes the boosted value back into ppData. For example, playerMaxHealth 100 with
        // PlayerHpPer 0.2 sets both health and max to 120.
        health = MaxHealth = Mathf.RoundToInt(ppData.playerMaxHealth * (1 + _totalAddition.Add.PlayerHpPer));
        // For a character that is not a PlayerCtrl, the cast passes null.
        RoomDataManager.instance.AddPlayer(this as PlayerCtrl);
        InitDown = true;
    }

    /// <summary>
    /// 主角的 AI：自动放技能，不自动走（移动由摇杆控制）
    /// </summary>
    public void InitPlayerAI()
    {
        _aiComponent = new AiComponent(this, new string[0], false);
    }

    /// <summary>
    /// 怪物的 AI：aiIds 是 AI 表的条件，追着最近的敌人
    /// </summary>
    public void InitMonsterAI(string[] aiIds)
    {
        _aiComponent = new AiComponent(this, aiIds, true);
    }

    /// <summary>
    /// 载入模型：模型上的 ModelEntity 把动画事件转给 Notify
    /// </summary>
    public void LoadModel(string modelName)
    {
        GameObject model = GamePool.instance.GetGO(modelName, true, GamePool.PoolType.Model);
        if (model == null)
        {
            model = new GameObject(modelName);
        }
        model.transform.SetParent(transform, false);
        model.transform.localPosition = Vector3.zero;
        modelEntity = model.GetComponent<ModelEntity>() ?? model.AddComponent<ModelEntity>();
        modelEntity.Init(this);
    }

    protected virtual void Update()
    {
        // A dead character skips every component, including buff timers.
        if (HasDead)
        {
            return;
        }
        if (_buffManager != null)
        {
            _buffManager.OnUpdate();
        }
        if (_aiComponent != null)
        {
            _aiComponent.OnUpdate();
        }
        if (_skillComponent != null)
        {
            _skillComponent.OnUpdate();
        }
        if (_moveComponent != null)
        {
            _moveComponent.OnUpdate();
        }
    }

    /// <summary>
    /// 受到伤害：无敌时不掉血；先加 buff，再扣血，血量到 0 时死亡
    /// </summary>
    public virtual void OnDamage(int damage, string atkerId = "", List<SkillEffect> effects = null, int skillId = 0, Transform fxTrans = null, float thrust = 0f)
    {
        if (HasDead)
        {
            return;
        }
        // Effects are applied before the invincibility check, so a hit that carries Invincible
        // itself deals no damage, and debuffs still land on an invincible target.
        if (effects != null)
        {
            SkillEffectSelfCheck(effects);
        }
        if (BuffManager.HaveBuff(SkillEffectType.Invincible))
        {
            return;
        }
        // Health is floored at 0, so overkill damage simply ends at 0.
        health = Mathf.Max(0, health - damage);
        if (characterType == CharacterType.Boss)
        {
            // 首领的血量告诉模式（首领血条）
            RoomDataManager.instance.Notify.broadcast<int>(MyNotify.Type.EVENT_UNPACK_BOSS_DAMAGE, health);
        }
        if (health <= 0)
        {
            OnDeath(atkerId);
            // Only that one skill id looks up the attacker for the extra broadcast.
            CharacterBaseCtrl killer = skillId == 20000062 ? RoomDataManager.instance.GetPlayerCtrl(atkerId) : null;
            if (killer != null)
            {
                // 100058 给的技能击杀：击杀者的 100059 再放一次
                killer.Notify.broadcast(UtilEvent.OnPassive_Mission_Finish, ConditionType.KillPlayerBy100058, new PassiveItemParam(new string[] { atkerId }, atkerId, SelfTrans.position));
            }
        }
    }

    /// <summary>
    /// 把 buff 加给自己，buff id 为 "来源_类型"
    /// </summary>
    public void SkillEffectSelfCheck(List<SkillEffect> effects)
    {
        for (int i = 0; i < effects.Count; i++)
        {
            // For example, shooter "p1" with effect type 7 gives the id "p1_7", so repeats from
            // the same source and type stack on one buff.
            RPC_BuffAdd(effects[i].shoterID + "_" + (int)effects[i].effectType, effects[i]);
        }
    }

    public void RPC_BuffAdd(string buffId, SkillEffect effect)
    {
        if (!HasDead)
        {
            BuffManager.AddBuff(buffId, effect);
        }
    }

    /// <summary>
    /// 回血，不超过最大血量
    /// </summary>
    public void Base_AddBlood(int value, bool showText = true)
    {
        if (HasDead)
        {
            return;
        }
        // For example, 90 health with +20 and a max of 100 gives 100.
        health = Mathf.Clamp(health + value, 0, MaxHealth);
    }

    /// <summary>
    /// 刷新状态：不再是羊时换回自己的模型，冰冻时动作停住
    /// </summary>
    public void Base_RefreshState(bool refresh)
    {
        // Once no Sheep state count remains, the borrowed animator is dropped and the character's
        // own model is shown again.
        if (playerStateNum[(int)PlayerStateEnum.Sheep] <= 0 && _characterAni != null)
        {
            _characterAni = null;
            modelEntity.gameObject.SetActive(true);
        }
        if (characterAni != null)
        {
            // The animation speed is 0 while a Freeze buff exists and 1 otherwise.
            characterAni.speed = BuffManager.HaveBuff(SkillEffectType.Freeze) ? 0 : 1;
        }
    }

    /// <summary>
    /// 死亡只发生一次：触发死亡类被动，清掉 buff，打断主动技能，通知房间；主角以外的角色随后离开场景
    /// </summary>
    public virtual void OnDeath(string killerId)
    {
        if (HasDead)
        {
            return;
        }
        // HasDead is set first, so any call made during the steps below returns at the guard.
        HasDead = true;
        health = 0;
        // 死亡类被动（分裂、被玩家击杀）在清掉技能之前触发，位置为死亡的位置
        PassiveItemParam param = new PassiveItemParam(new string[] { OwnerID }, killerId, SelfTrans.position);
        _notify.broadcast(UtilEvent.OnPassive_Mission_Finish, ConditionType.DivisionSelf, param);
        CharacterBaseCtrl killer = RoomDataManager.instance.GetPlayerCtrl(killerId);
        // BeKillByPlayer fires only when the killer is found and is on the player team.
        if (killer != null && killer.SideID == RoomDataManager.PlayerTeam)
        {
            _notify.broadcast(UtilEvent.OnPassive_Mission_Finish, ConditionType.BeKillByPlayer, param);
        }
        BuffManager.RemoveAllBuff();
        SkillComponent.StopActiveSkill();
        RoomDataManager.instance.OnCtrlDied(this, killerId);
        if (characterType != CharacterType.Player)
        {
            // 模型回到对象池，角色（连同碰撞体）在帧末销毁，血条随之消失
            GamePool.instance.RecycleGO(modelEntity.name, modelEntity.transform);
            // Unity's Destroy takes effect at the end of the frame, so the steps above still see a
            // valid object.
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// 主角和怪物
/// </summary>
public class PlayerCtrl : CharacterBaseCtrl
{
    public static PlayerCtrl LocalPlayerInstance;

    /// <summary>
    /// 锁定的目标
    /// </summary>
    public CharacterBaseCtrl Target;
    public JoyStick JoyStick;
    public WponComponent WponComponent = new WponComponent();

    /// <summary>
    /// 绑定摇杆：之后每帧按摇杆方向移动
    /// </summary>
    public void BindJoyStick()
    {
        // Every bound character gets a joystick, but equipment is loaded only for
        // LocalPlayerInstance, so that field must be set before this call.
        JoyStick = new JoyStick();
        if (this == LocalPlayerInstance)
        {
            WponComponent.Init(this);
        }
    }

    protected override void Update()
    {
        if (!IsGround)
        {
            // 从空中落下（出场），落到地面（第 18 层，没有时高度 0）为止
            Vector3 pos = SelfTrans.position;
            // The ray starts 1 unit above the character and reaches 100 units down, hitting only
            // layer 18.
            float ground = Physics.Raycast(pos + Vector3.up, Vector3.down, out RaycastHit hit, 100f, 1 << 18) ? hit.point.y : 0f;
            // The character falls at 20 units per second; at 60 frames per second that is about
            // 0.33 units per frame, never going below the ground height.
            pos.y = Mathf.Max(ground, pos.y - 20f * Time.deltaTime);
            SelfTrans.position = pos;
            IsGround = pos.y <= ground;
            // While airborne, the early return skips the joystick and base Update, so buffs, AI
            // and skills do not tick.
            return;
        }
        if (JoyStick != null && !HasDead)
        {
            // Movement from the joystick is applied before base.Update ticks the components.
            MoveComponent.SmartMove(JoyStick.Direction);
        }
        base.Update();
    }

    /// <summary>
    /// 复活：满血，回到房间，复活类被动再触发
    /// </summary>
    public void Reborn()
    {
        HasDead = false;
        // Reborn restores health and room membership only; buffs cleared at death are not
        // restored.
        health = MaxHealth;
        RoomDataManager.instance.AddPlayer(this);
        _notify.broadcast(UtilEvent.OnPassive_Player_Reborn, ConditionType.Reborn, true);
    }

    /// <summary>
    /// 读存档：血量和学会的被动技能
    /// </summary>
    public void ResumeOfflineData(GameProgressData data, RoomType roomType)
    {
        MaxHealth = data.MaxHealth;
        // Saved health is copied as it is, without being clamped to MaxHealth.
        health = data.Health;
        // 无尽模式的被动是选过的技能，由 SubMission_Endless 按 EndlessHaveChoosen 学回
        if (roomType == RoomType.BlateEndless)
        {
            return;
        }
        foreach (string id in ValueParseTool.ToStrs(data.PassiveSkill, '|'))
        {
            // 装备给的被动已由 WponComponent 加上
            if (!WponComponent.IsWponSkill(id))
            {
                SkillComponent.AddSkill(id, true);
            }
        }
        foreach (string learned in ValueParseTool.ToStrs(data.LearnSkill, '|'))
        {
            // Each entry is "key;value", with the value parsed as an int. For example, "101;2"
            // sets LearnDic["101"] to 2.
            string[] pair = learned.Split(';');
            GameModeManager.Instance.UIFightBase.LearnDic[pair[0]] = ValueParseTool.ToInt(pair[1]);
        }
    }

    protected void SetFightState(AI.AIFightState state)
    {
        if (AiComponent != null)
        {
            // Idle pauses the AI and Fight resumes it; a character without AI is left unchanged.
            AiComponent.Pause = state == AI.AIFightState.Idle;
        }
    }

    /// <summary>
    /// 模式结束时停下技能
    /// </summary>
    protected void SetModeState(GameModeBase.ModeState state)
    {
        if (state == GameModeBase.ModeState.End)
        {
            SkillComponent.StopActiveSkill();
        }
    }
}

/// <summary>
/// 摇杆：方向取自输入的 Horizontal/Vertical 轴（x 为左右，z 为前后）
/// </summary>
public class JoyStick
{
    public Transform thumbTransform;

    public Vector3 Direction
    {
        // The vector is not normalised, so with both axes at full the diagonal magnitude is about
        // 1.41.
        get { return new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")); }
    }
}

/// <summary>
/// 模型：动画和挂点；动画事件转给角色的 Notify（ON_ANIM_END，事件名）
/// </summary>
public class ModelEntity : MonoBehaviour
{
    public Transform Transform_FXParent;
    public Transform Transform_ShootStartPoint;
    public Transform Transform_HpBar;
    public Transform Hand;
    public Transform FxPoint_109053;
    private CharacterBaseCtrl _ctrl;
    private Animator _animator;

    public Animator Animator
    {
        get { return _animator; }
    }

    public bool IsActive
    {
        get { return gameObject.activeSelf; }
    }

    public void Init(CharacterBaseCtrl ctrl)
    {
        _ctrl = ctrl;
        _animator = GetComponent<Animator>() ?? gameObject.AddComponent<Animator>();
        if (Transform_FXParent == null)
        {
            // 身体特效挂点在身体中部（碰撞体的中心），近战特效从这里够到身体相接的目标
            Transform_FXParent = new GameObject("FxRoot").transform;
            Transform_FXParent.SetParent(transform, false);
            // This offset matches the collider centre that Init sets with Vector3.up.
            Transform_FXParent.localPosition = Vector3.up;
        }
        if (Transform_ShootStartPoint == null)
        {
            // 发射点在身体前方、与身体特效挂点同高：弹幕从身体朝它飞出，即朝角色面对的方向
            Transform_ShootStartPoint = new GameObject("ShootPoint").transform;
            Transform_ShootStartPoint.SetParent(transform, false);
            Transform_ShootStartPoint.localPosition = new Vector3(0, 1, 1);
        }
        // Attach points left unset on the prefab fall back to the model root.
        Transform_HpBar = Transform_HpBar ?? transform;
        Hand = Hand ?? transform;
        FxPoint_109053 = FxPoint_109053 ?? transform;
    }

    /// <summary>
    /// 按动作序号播放：0 待机，1 技能，2 技能二
    /// </summary>
    public void PlaySkill(int index)
    {
        // Index 0 plays "idle", 1 plays "skill", and any other index n plays "skill" followed by
        // n, such as "skill2". Each animation starts from time 0 on layer 0.
        _animator.Play(index == 0 ? "idle" : "skill" + (index == 1 ? "" : index.ToString()), 0, 0);
    }

    public void PlayAttack(string anim = "attack")
    {
        _animator.Play(anim, 0, 0);
    }

    public void SetMaterialRenderQ(int renderQ)
    {
    }

    // 动画事件
    private void StartAttack()
    {
        Send("StartAttack");
    }

    private void EndAttack()
    {
        Send("EndAttack");
    }

    private void AniEnd()
    {
        Send("AniEnd");
    }

    private void AnimEvent(string name)
    {
        Send(name);
    }

    private void Send(string name)
    {
        if (_ctrl != null)
        {
            // Every animation event goes out as ON_ANIM_END with the event name as its argument,
            // so listeners must filter on the name.
            _ctrl.Notify.broadcast<string>(EventID.ON_ANIM_END, name);
        }
    }
}
