/// <summary>
/// 指示器类型
/// </summary>
public enum PointerType
{
    Appoint,
    Fly,
    SelfArea,
    TargetArea,
}

/// <summary>
/// 技能功能：伤害或功能
/// </summary>
public enum FunctionType
{
    Damage,
    Function,
}

/// <summary>
/// 伤害类型：攻击力百分比、固定值、自身最大血量百分比
/// </summary>
public enum DamageType
{
    /// <summary>
    /// Blade hits from SkillAround use this type.
    /// </summary>
    AttackPercent,
    Fixed,
    SelfMaxHpPercent,
}

/// <summary>
/// buff 效果类型
/// </summary>
public enum SkillEffectType
{
    None,
    AddActiveSkill,
    AddPassiveSkill,
    AddAttack,
    AddGold,
    AddHeartCount,
    AddWeapon_1,
    AddWeapon_2,
    BeDamageInCrease,
    BecomeChicken,
    BecomeSheep,
    BloodRage,
    DamageReduction,
    DelayDamage,
    Dot,
    PoisonDot,
    PoisonDot_SSS,
    Fear,
    ForceShove,
    Freeze,
    IgnoreCheckDis,
    ImmuneDeBuff,
    ImmuneLimitMoveBuffWithOutChicken,
    Imprison,
    Invincible,
    SpeedDown,
    SpeedReduce,
    SpeedUp,
    Sprint,
    SprintAndAddSpeedArea,
    Stealth,
    Stun,
    Tornado,
    Vacuum,
}

/// <summary>
/// 技能目标
/// </summary>
public enum SkillTargetEnum
{
    /// <summary>
    /// Blade sub-skills in SkillAround are built with this target type.
    /// </summary>
    Enemy,
    Teammate,
    /// <summary>
    /// SkillComponent_Normal.SearchTarget treats Self_35 as targeting the caster itself, and
    /// passive casts are built with it.
    /// </summary>
    Self_35,
}

/// <summary>
/// 角色身上的挂点
/// </summary>
public enum BodyBips
{
    None,
    Body,
    BodyEffectRoot,
    BodySurroundRoot,
    Foot,
    Hand,
}

/// <summary>
/// 角色状态（碰撞检测时排除的状态）
/// </summary>
public enum CharacterState
{
    Normal,
    Dodge,
    SuperDodge,
    Collider,
}

/// <summary>
/// 飞行方式
/// </summary>
public enum FlyType
{
    Line,
    Multiple,
    Curve,
    CurveAngle,
    Around,
    Follow,
    SLine,
    Reflect,
    ReflectLine,
    ReflectFollow,
    DropDown,
    DropFollow,
}

/// <summary>
/// 动作序号
/// </summary>
public enum AnimeIndex
{
    SkillIdle,
    Skill,
    Skill2,
}

/// <summary>
/// 角色类型
/// </summary>
public enum CharacterType
{
    Player,
    Monster,
    Boss,
    Call,
    DivisionBoss,
    Drop,
    Ghost,
}

/// <summary>
/// 物理层
/// </summary>
public enum RealLayer
{
    /// <summary>
    /// Unlike the other enums, these members have explicit values, so the numbers matter rather
    /// than the declaration order.
    /// </summary>
    Terrain = 10,
    IgnoreTerrain = 13,
    AfterPhysicsObsc = 16,
}

/// <summary>
/// 技能子事件（在子技能的 Notify 上）
/// </summary>
public static class SkillNotifyType
{
    /// <summary>
    /// Equals SKILLTRIGGER_ACTION (103), the id SkillCollider broadcasts on a hit, so listening
    /// under either name receives the same event.
    /// </summary>
    public const ushort OnTriggerEnter = EventT.EventID.SKILLTRIGGER_ACTION;
    public const ushort OnEvent_DartSkillResult = 120;
    public const ushort OnEvent_DartFlyDis = 121;
    public const ushort OnEvent_Event = 122;
}

/// <summary>
/// 子技能内的广播键（SKILLTRIGGER_BROADCAST）
/// </summary>
public static class SubSkillConfig
{
    public static class BroadMsg
    {
        public const string PlayAnim = "PlayAnim";
    }
}

public static class ConstDefine
{
    /// <summary>
    /// E_Trigger_Cal is also 103 and E_Change_SkillTrigger is SKILLTRIGGER_ON_END (106), so these
    /// are aliases rather than separate events.
    /// </summary>
    public const ushort E_Trigger_Cal = EventT.EventID.SKILLTRIGGER_ACTION;
    public const ushort E_Change_SkillTrigger = EventT.EventID.SKILLTRIGGER_ON_END;
    /// <summary>
    /// Literal ids 120 to 125 are spread across SkillNotifyType, ConstDefine and SkillDefine and
    /// avoid EventID 102 to 106 and UtilEvent 111 to 114; a new id must avoid all of them.
    /// </summary>
    public const ushort E_SkillTrigger_CreateFx = 123;
    public const ushort SKILLTRIGGER_JUMP_TO_SKILLPOINT = 124;
}

public static class SkillDefine
{
    public const ushort CHANGE_WPON_DMG = 125;
}

/// <summary>
/// 角色事件（在角色的 Notify 上）
/// </summary>
public static class UtilEvent
{
    /// <summary>
    /// SkillComponent_Normal.Init subscribes to this and OnPassive_Mission_Finish on the
    /// character's Notify.
    /// </summary>
    public const ushort OnPassive_Player_Reborn = 114;
    public const ushort OnPassive_Mission_Finish = 111;
    public const ushort OnDie = 112;
}

namespace EventT
{
    public static class EventID
    {
        public const ushort SKILLTRIGGER_ON_START = 102;
        public const ushort SKILLTRIGGER_ACTION = 103;
        public const ushort SKILLTRIGGER_BROADCAST = 104;
        public const ushort NOTIFY_HERO_DAMAGE = 105;
        public const ushort SKILLTRIGGER_ON_END = 106;
        public const ushort ON_ANIM_END = 401;
    }
}

namespace SkillCollider
{
    public enum OnTriggerType
    {
        Enter,
        Stay,
        /// <summary>
        /// Accepted by both OnTriggerEnter and OnTriggerStay in SkillCollider.
        /// </summary>
        EnterAndStay,
    }
}

namespace SkillTrigger
{
    public enum TriggerState
    {
        Wait,
        Running,
        End,
    }

    /// <summary>
    /// 被动技能的触发条件
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// Passives of type Reborn and RebornOnce also fire immediately when learned, in
        /// AddPassive.
        /// </summary>
        Reborn,
        RebornOnce,
        DivisionSelf,
        BeKillByPlayer,
        KillPlayerBy100058,
        MissionComplete,
        RemainHp,
    }
}
