/*
 * Defines a roar-and-charge skill made of two chained sub-skills. Sprint builds the first: the
 * caster roars and buffs itself, then charges after the AniEnd event, with warning effects. Stun
 * builds the second, which adds a two-second stun effect. Stun links itself behind the first
 * through that sub-skill's SkillPerf, so it is reached only through the chain. InitConfig creates
 * and registers the data both builders read.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

public class Skill_20000037 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000037";

    public Skill_20000037() { }

    #region 野蛮人咆哮

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var result = new List<SubSkillBase>();
        var subSkill_1 = Sprint(ctrl, 1);
        // Stun calls SetNextSkill on subSkill_1.SkillPerf, so Sprint must already have assigned
        // SkillPerf; swapping these two calls would leave nothing to attach to.
        Stun(ctrl, subSkill_1);
        result.Add(subSkill_1);
        return result;
    }

    /// <summary>
    /// An index of 1 selects SkillPerf_NextSkillSameTarget_Delay with 0.1f, and any other value
    /// selects plain SkillPerf_NextSkill. The name is SkillId plus 1 whatever the index.
    /// </summary>
    protected SubSkillBase Sprint(CharacterBaseCtrl ctrl, int index)
    {
        var subSkill = new SubSkillBase();
        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var pointTarget = new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum) _dt.RuneFxData.SkillTarget);
        subSkill.SetSkillTarget(pointTarget);
        // Both effects go on the attacker: a speed-up of 5, and an immunity whose skillId is _id
        // plus the CantBeSilenced value. Each uses -1 for effectTime and effectInterval and allows
        // one stack.
        var effectList = new List<SkillEffect>()
        {
            new SkillEffect()
            {
                skillId = _id + "_" + 32,
                buffTarget = SkillEffect.BuffTargetType.Atker,
                effectType = SkillEffectType.SpeedUp,
                effectTime = -1,
                effectInterval = -1,
                effectDis = 0,
                damageType = DamageType.Fixed,
                effectValue = 5,
                buffProbability = 100,
                FxName = string.Empty,
                SuperpositionMax = 1
            },
            new SkillEffect() //免控
            {
                skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced,
                buffTarget = SkillEffect.BuffTargetType.Atker,
                effectType = SkillEffectType.ImmuneDeBuff,
                effectInterval = -1,
                effectTime = -1,
                buffProbability = 100,
                FxName = string.Empty,
                SuperpositionMax = 1
            }
        };

        var skillTriggerId = 1;
        // Hold, roar animation, aim, buffs and the ScreamingToFuck effect start immediately, and
        // CubeWarning follows at 0.05. The run animation, projectile effect and charge over
        // _dt.Distance all wait for the AniEnd event.
        subSkill.SetTriggers(
            new SkillTrigger_AttackMoveHolding(skillTriggerId++, subSkill, new SkillTriggerCondition_Time(0), false),
            new SkillTrigger_PlaySound(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound), //给触发时间
            new SkillTrigger_PlayAnimation(skillTriggerId++, subSkill, new SkillTriggerCondition_Time(0),
                "roar"), //播放动画
            new SkillTrigger_PlayAnimation(skillTriggerId++, subSkill,
                new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, "AniEnd"), _dt.RuneFxData.Animation),
            new SkillTrigger_AimTarget(skillTriggerId++, subSkill, new SkillTriggerCondition_Time(0),
                true), //朝向摄像机
            new SkillTrigger_AddBuffInTime(skillTriggerId++, subSkill, new SkillTriggerCondition_Time(),
                effectList), //添加buff
            new SkillTrigger_PlayFxAtAtkPos(skillTriggerId++, subSkill,
                new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, "AniEnd"), _dt.RuneFxData.Projectile,
                1f, Vector3.zero, true, true, Vector3.one, false),
            new SkillTrigger_ChargeToPlayer(skillTriggerId++, subSkill,
                new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, "AniEnd"),
                _dt.Distance, 0f, true, "walk"),
            new SkillTrigger_PlayFxAtAtkPos(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Time(0.05f), "CubeWarning", 0.8f,
                new Vector3(0, 0.5f, 6.5f), true, true, new Vector3(2, 1, 15), false),
            new SkillTrigger_PlayFxAtAtkPos(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Time(), "ScreamingToFuck", 0.9f,
                Vector3.zero, false, true, Vector3.one, false)
        );

        if (index == 1)
        {
            subSkill.SkillPerf = new SkillPerf_NextSkillSameTarget_Delay(subSkill, .1f);
        }
        else
        {
            subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
        }

        return subSkill;
    }

    protected void Stun(CharacterBaseCtrl ctrl, SubSkillBase parentSkill)
    {
        // The stun has value 1, an effectTime of 2, ForceAdd set, SuperpositionMax 0 and an effect
        // scale of 0.7.
        var buffDt = new List<SkillEffect>()
        {
            new SkillEffect()
            {
                skillId = ID.ToString(),
                buffTarget = SkillEffect.BuffTargetType.Atker,
                buffProbability = 100f,
                effectType = SkillEffectType.Stun,
                effectValue = 1,
                effectTime = 2,
                FxName = "109041",
                SuperpositionMax = 0,
                ForceAdd = true,
                FxScale = 0.7f
            }
        };
        var subSkill = new SubSkillBase();
        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        // Unlike Sprint, this sub-skill fixes its target type to Enemy instead of reading it from
        // RuneFxData.
        subSkill.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        var skillTriggerId = 1;

        // The hold, the stun buff (given walk and true) and the idle animation all start at once.
        subSkill.SetTriggers(new SkillTrigger_AttackMoveHolding(skillTriggerId++, subSkill,
            new SkillTriggerCondition_Time(), true, true, true), //硬直
            new SkillTrigger_AddBuffInTime(skillTriggerId++, subSkill, new SkillTriggerCondition_Time(), buffDt,
                "walk", true), //晕
            new SkillTrigger_PlayAnimation(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Time(0), "idle")
        );
        subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);

        // This sub-skill is reached only as the parent's next skill; GetFirstSkillBase never adds
        // it to its list.
        parentSkill.SkillPerf.SetNextSkill(subSkill);
    }

    public override void InitConfig()
    {
        _id = ID;
        var buffDt = new BuffRuneData();
        // The buff data is switched to a function buff before RuneSkillData receives it.
        buffDt.SetFunctionBuff();
        var pointerDt = new PointerDt(PointerType.Appoint, 10, 100f);

        var fxData = new RuneFxData("", "Swordman_003", "", 0, 0, "charge_run");
        _dt = new RuneSkillData(_id, buffDt, FunctionType.Function, DamageType.AttackPercent, 1, 1, pointerDt,
            fxData);
        this._dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }

    #endregion
}
