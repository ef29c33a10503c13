/*
 * Describes a skill as plain data: damage, cooldown, pointer, effects, buffs and camera shakes.
 * RuneSkillData owns one PointerDt, one RuneFxData and one BuffRuneData, and reads speed,
 * distance, effect scale and hit buffs through them. SkillEffect rows make up the buff lists and
 * are copied shallowly with CopyFrom, while SkillTarget, SkillTxt and PassiveItemParam carry
 * targeting and trigger values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能数据：伤害、冷却、指示器、特效和 buff
/// </summary>
public class RuneSkillData
{
    /// <summary>
    /// 自动选敌方式
    /// </summary>
    public enum SearchEnemyType
    {
        MinDis,
        MaxDis,
        MinHp,
        MaxHp,
        MinHpPercent,
        Random,
    }

    public string SkillId;
    public BuffRuneData Buff;
    public FunctionType FunctionType;
    public DamageType DamageType;
    public float Damage;
    /// <summary>
    /// 冷却时间（秒）
    /// </summary>
    public float CD;
    public PointerDt Pointer;
    public RuneFxData RuneFxData;
    /// <summary>
    /// 为 true 时技能一学会就可释放，不等第一次冷却
    /// </summary>
    public bool IgnoreInitCd;
    /// <summary>
    /// Defaults to the nearest enemy.
    /// </summary>
    public SearchEnemyType SearchType = SearchEnemyType.MinDis;
    public CamShakeItem CastShake;
    public CamShakeItem FireShake;
    public CamShakeItem HitShake;

    public RuneSkillData(string skillId, BuffRuneData buff, FunctionType functionType, DamageType damageType, float damage, float cdTime, PointerDt pointer, RuneFxData fxData)
    {
        SkillId = skillId;
        // A null buff becomes an empty one, so BuffList is never null.
        Buff = buff ?? new BuffRuneData();
        FunctionType = functionType;
        DamageType = damageType;
        Damage = damage;
        CD = cdTime;
        Pointer = pointer;
        RuneFxData = fxData;
    }

    /// <summary>
    /// 飞行速度，取指示器的第一个值
    /// </summary>
    public float Speed
    {
        // Speed and InitSpeed return the same pointer value.
        get { return Pointer.Value1; }
    }

    /// <summary>
    /// 起跳速度，同 Speed
    /// </summary>
    public float InitSpeed
    {
        get { return Pointer.Value1; }
    }

    /// <summary>
    /// 距离，取指示器的第二个值
    /// </summary>
    public float Distance
    {
        // Pointer's second value, 0 unless passed.
        get { return Pointer.Value2; }
    }

    public float FxScale
    {
        // Throws if no effect data was passed.
        get { return RuneFxData.FxScale; }
    }

    /// <summary>
    /// 命中时附加给目标的 buff
    /// </summary>
    public List<SkillEffect> BuffList
    {
        get { return Buff.DamageBuffs; }
    }

    public void SetCameraShake(GameCamera.SkillShakeType type, float delay = 0f, float shakeParam1 = 0f, float shakeParam2 = 0f)
    {
        CamShakeItem item = new CamShakeItem(type, delay, shakeParam1, shakeParam2);
        // Shake types other than these three are ignored.
        switch (type)
        {
            case GameCamera.SkillShakeType.Cast:
                CastShake = item;
                break;
            case GameCamera.SkillShakeType.Fire:
                FireShake = item;
                break;
            case GameCamera.SkillShakeType.Hit:
                HitShake = item;
                break;
        }
    }
}

/// <summary>
/// 技能特效数据
/// </summary>
public class RuneFxData
{
    public string Cast;
    public string Animation;
    public string Projectile;
    /// <summary>
    /// Empty rather than null by default.
    /// </summary>
    public string Hit = "";
    public string HitSound = "";
    public float FxDelay;
    public float Delay;
    public string FxSound;
    public string Position;
    public int SkillTarget;
    public float FxScale;
    /// <summary>
    /// Defaults to one hit.
    /// </summary>
    public int HitCount = 1;

    public RuneFxData(string cast, string projectile, string hit, float fxDelay, float delay, string fxSound, string position = "0|0|0", int skillTarget = 0, float fxScale = 1f)
    {
        Cast = cast;
        // 动作与音效同名
        Animation = fxSound;
        Projectile = projectile;
        Hit = hit;
        FxDelay = fxDelay;
        Delay = delay;
        FxSound = fxSound;
        Position = position;
        SkillTarget = skillTarget;
        FxScale = fxScale;
    }
}

/// <summary>
/// 技能指示器：类型和两个参数（速度、距离）
/// </summary>
public class PointerDt
{
    public PointerType Type;
    public float Value1;
    public float Value2;

    public PointerDt(PointerType type, float atkRange, float range = 0f)
    {
        Type = type;
        // Stored as Value1, which RuneSkillData reads as Speed.
        Value1 = atkRange;
        Value2 = range;
    }
}

/// <summary>
/// 技能的 buff：功能 buff 在释放时加上，伤害 buff 在命中时加给目标
/// </summary>
public class BuffRuneData
{
    public List<SkillEffect> FunctionBuffs = new List<SkillEffect>();
    public List<SkillEffect> DamageBuffs = new List<SkillEffect>();

    public void SetFunctionBuff(params SkillEffect[] effects)
    {
        // Each call appends, so repeated calls accumulate.
        FunctionBuffs.AddRange(effects);
    }

    public void SetDamageBuff(params SkillEffect[] effects)
    {
        DamageBuffs.AddRange(effects);
    }
}

/// <summary>
/// 一个 buff 效果
/// </summary>
public class SkillEffect
{
    public enum BuffTargetType
    {
        Atker,
        Beattacker,
    }

    public string skillId;
    public BuffTargetType buffTarget;
    public SkillEffectType effectType;
    /// <summary>
    /// 间隔触发（秒），-1 不触发
    /// </summary>
    public float effectInterval = -1;
    /// <summary>
    /// 持续时间（秒），-1 永久
    /// </summary>
    public float effectTime = -1;
    public float effectValue;
    /// <summary>
    /// 附加几率（0 到 100）
    /// </summary>
    public float buffProbability = 100;
    public string FxName = "";
    /// <summary>
    /// Stack limit, one by default.
    /// </summary>
    public int SuperpositionMax = 1;
    public string ObjStr = "";
    public DamageType damageType;
    public BodyBips BipType = BodyBips.BodyEffectRoot;
    public bool AddOffset;
    /// <summary>
    /// 效果距离（击退等）
    /// </summary>
    public float effectDis;
    /// <summary>
    /// 为 true 时无视免疫也加上
    /// </summary>
    public bool ForceAdd;
    public float FxScale = 1f;
    public string shoterID;
    public GameObject SourceFx;
    public Vector3 targetPos;

    public SkillEffect CopyFrom()
    {
        // Shallow copy: SourceFx and other references stay shared with the source.
        return (SkillEffect)MemberwiseClone();
    }
}

/// <summary>
/// 技能目标
/// </summary>
public class SkillTarget
{
    public Vector3 StartEuler;
    public Vector3 StartPos;
    /// <summary>
    /// Not set by the constructor, so it starts at zero.
    /// </summary>
    public Vector3 TargerPos;
    public string TargetId;
    public SkillTargetEnum TargetType;
    /// <summary>
    /// 为 true 时释放时自动选最近的目标
    /// </summary>
    public bool AutoSearch;

    public SkillTarget(Vector3 startEuler, Vector3 startPos, string targetId, SkillTargetEnum targetType, bool autoSearch = true)
    {
        StartEuler = startEuler;
        StartPos = startPos;
        TargetId = targetId;
        TargetType = targetType;
        AutoSearch = autoSearch;
    }
}

/// <summary>
/// 文本配置的技能：触发器名和参数
/// </summary>
public class SkillTxt
{
    public string SkillId;
    public string[] TriggerName;
    public string[] TriggerParam;
}

/// <summary>
/// 被动触发参数：相关角色、来源和位置
/// </summary>
public class PassiveItemParam
{
    public string[] OwnerIds;
    public string SourceId;
    public Vector3 Position;

    public PassiveItemParam(string[] ownerIds, string sourceId, Vector3 position)
    {
        OwnerIds = ownerIds;
        SourceId = sourceId;
        Position = position;
    }
}
