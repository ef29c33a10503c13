/// <summary>
/// 被动技能的类型（被动表的 Type）
/// </summary>
public enum PassiveType
{
    /// <summary>
    /// Values are the Type numbers in the passive table, so renumbering a member changes which rows
    /// it matches.
    /// </summary>
    AddAttack = 1,
    FireAttack = 2,
    LightnningAttack = 3,
    PoisonAttack = 4,
    LightAttack = 5,
    BombAfterDead = 6,
    UseSkill = 7,
    OtherDamage = 8,
    Ghost = 9,
    /// <summary>
    /// Members named with a skill id use it only as a name; their numbers continue the same
    /// sequence.
    /// </summary>
    Skill_20000037 = 10,
    Skill_20000038 = 11,
    Skill_20000036 = 12,
    Skill_20000035 = 13,
    Skill_20000057 = 14,
    Skill_20000058 = 15,
    Skill_20000059 = 16,
    Skill_20000061 = 17,
    OtherDamage_2 = 18,
    Skill_20000060 = 19,
    AddHeart = 20,
    AddHeartWhenPass = 21,
    IncreaseMaxHpAddSpeed = 22,
    HitPlayerRecoverHp = 23,
    IncreaseMaxHpAddAtk = 24,
    IntervalRecoverHp = 25,
    KillEnemyAddAtk = 26,
}
