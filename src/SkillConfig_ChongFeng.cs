/*
 * Configures an active skill whose one sub-skill holds movement, plays a sound and an animation,
 * and aims. Once the "StartAttack" animation finishes, it both launches the projectile effect and
 * starts a charge with the value 6. InitConfig gives the attacker two buffs, a speed-up of 1.35
 * and a movement-limit immunity, and marks the skill to skip its initial cooldown. The sub-skill
 * ends through SkillPerf_NextSkill. GetFirstSkillBase reads _dt, so InitConfig must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillConfig_ChongFeng : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000001";

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> firstList = new List<SubSkillBase>();

        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skillBase.SetSkillTarget(target);
        int j = 1;
        // Trigger ids 1 to 6 follow list order. The projectile and charge triggers share the same
        // animation-finish condition, so they start together, while the hold, animation and aim
        // triggers fire at time 0.
        skillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[]{
               new SkillTrigger_AttackMoveHolding(j++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(0),false,true,true),
                new SkillTrigger_PlaySound(j++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay),
                _dt.RuneFxData.FxSound),
               new SkillTrigger_PlayAnimation(j++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(0),_dt.RuneFxData.Animation),
               new SkillTrigger_AimTarget(j++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(0),true,false,0,true),
               new SkillTrigger_PlayFx(j++,skillBase,new SkillTrigger.SkillTriggerCondition_AnimaFinish(skillBase.Ctrl,"StartAttack"),
                _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, true, 0, _dt.FxScale, 0, true,BodyBips.BodyEffectRoot),//投射
             new SkillTrigger_Charge(j++,skillBase,new SkillTrigger.SkillTriggerCondition_AnimaFinish(skillBase.Ctrl,"StartAttack"),6,false),
              });
        skillBase.SkillPerf = new SkillPerf_NextSkill(skillBase);

        SubSkillBase subBase2 = new SubSkillBase();
        subBase2.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        subBase2.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero,
            "0", SkillTargetEnum.Enemy, false));
        firstList.Add(skillBase);
        return firstList;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffdt = new BuffRuneData();
        // Both effects target the attacker with effectTime and effectInterval of -1, probability
        // 100 and SuperpositionMax 1. Their skill ids are the skill id, an underscore and 32 or
        // 94, e.g. "20000001_32".
        buffdt.SetFunctionBuff(new SkillEffect[] { new SkillEffect() { skillId = _id + "_" + 32, buffTarget = SkillEffect.BuffTargetType.Atker, effectType = SkillEffectType.SpeedUp, effectTime = -1, effectInterval = -1,
        effectDis=0,damageType = DamageType.Fixed,
        effectValue=1.35f,buffProbability=100,FxName=string.Empty,SuperpositionMax=1},new SkillEffect() { skillId = _id + "_" + 94, buffTarget = SkillEffect.BuffTargetType.Atker, effectType = SkillEffectType.ImmuneLimitMoveBuffWithOutChicken, effectInterval = -1, effectTime = -1, buffProbability = 100, FxName = string.Empty, SuperpositionMax = 1 } });

        PointerDt pointerDt = new PointerDt(
            PointerType.Appoint, 8, 50);

        RuneFxData FxData = new RuneFxData("",
       "Skeleton_skill2",
       "", 1, 0, "Skill1_Ready", "0|0|-0.5", 0);
        // The 1 and 3 passed here are the same slot where the passive configs pass 0 and 0.
        _dt = new RuneSkillData(_id, buffdt, FunctionType.Function, DamageType.AttackPercent,
        1, 3, pointerDt, FxData);
        _dt.IgnoreInitCd = true;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        // Unlike the passive configs, no PassiveSkillConfig entry is added for this id.
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
