/*
 * Sets up a ranged basic attack as three sub-skills returned together. ssb1 holds movement, plays
 * the configured animation and aims. ssb2 spawns a following projectile on the "StartAttack" event
 * and applies hits through collider broadcasts. ssbse plays a cast effect at the attack position
 * on that same event. ssb2 passes on to ssbsk, a burst that checks and hits for 0.75, through
 * SkillPerf_NextSkillInheritPos. InitConfig must have set _dt first, because the sub-skills read
 * its id, target kind, animation and hit effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 科技人普通攻击
/// </summary>
public class Skill_20000102:SkillConfigBase_Abs
{
    public Skill_20000102() {}

    /// <summary>
    /// Returns ssb1, ssb2 and ssbse; ssbsk is reachable only as ssb2's next skill.
    /// </summary>
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        // Used only by ssb2: the scale goes to its PlayFx trigger, and speed and distance go into
        // its Follow flight.
        float _tarScale = 1;
        float _tarSpeed = 10f;
        float _tarDistance = 80f;
        
        List<SubSkillBase> result = new List<SubSkillBase>();
        SubSkillBase ssb1 = new SubSkillBase();
        // Suffixes "1", "2", "21" and "211" keep every sub-skill id in this skill distinct.
        ssb1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0",(SkillTargetEnum)(_dt.RuneFxData.SkillTarget));
        ssb1.SetSkillTarget(skillTarget);
        int triggerIndex=1;
        ssb1.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(triggerIndex++, ssb1, new SkillTriggerCondition_Time(0), true,true,true),
            new SkillTrigger_PlayAnimation(triggerIndex++, ssb1, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(triggerIndex++,ssb1,new SkillTriggerCondition_Time(0),"EndAttack",true),
            new SkillTrigger_AimTarget(triggerIndex++,ssb1,new SkillTriggerCondition_Time(0),true,true)
        });

        ssb1.SkillPerf = new SkillPerf_NextSkill(ssb1);
        
        SubSkillBase ssb2 = new SubSkillBase();
        ssb2.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        // Unlike ssb1, this target kind is fixed to Enemy rather than taken from the rune data.
        ssb2.SetSkillTarget( new SkillTarget( Vector3.zero,Vector3.zero, "0", SkillTargetEnum.Enemy));

        triggerIndex = 1;
        // The effect and the flight both wait for "StartAttack". The collider check and the hit
        // run on Notify broadcasts, and the end waits for "EndAttack" with false where ssb1 passes
        // true.
        ssb2.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_PlayFx(triggerIndex++, ssb2, new SkillTriggerCondition_AnimaFinish(ssb2.Ctrl,"StartAttack"), "CrossMan_attack02_projectile_a", "0|0|0", false, 0f, _tarScale, 0, true, BodyBips.BodyEffectRoot),//CrossMan_attack02_projectile_a
            new SkillTrigger_Fly(triggerIndex++, ssb2, new SkillTriggerCondition_AnimaFinish(ssb2.Ctrl,"StartAttack"), FlyType.Follow, new FlyAction.FlyParam(_tarSpeed, _tarDistance), 0f, true,false),
            new SkillTrigger_CheckCollider(triggerIndex++, ssb2, new SkillTriggerCondition_Broadcast(ssb2.Notify), SkillCollider.OnTriggerType.EnterAndStay,new int[]{(int)CampEnum.Monster, (int)CampEnum.Boss, (int)CampEnum.Biology },SkillTargetEnum.Enemy, 999,0,false),
            new SkillTrigger_Hit(triggerIndex++, ssb2, new SkillTriggerCondition_Broadcast(ssb2.Notify), DamageType.AttackPercent, 1f, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(triggerIndex++,ssb2,new SkillTriggerCondition_Time(0),"EndAttack",false),
        });
        // This perf type differs from the others, and its SetNextSkill call is made below once
        // ssbsk is built.
        ssb2.SkillPerf = new SkillPerf_NextSkillInheritPos(ssb2);

        SubSkillBase ssbsk = new SubSkillBase();
        ssbsk.Init(ctrl, _dt.SkillId, _dt.SkillId + "211");
        ssbsk.SetSkillTarget( new SkillTarget( Vector3.zero,Vector3.zero, "0", SkillTargetEnum.Enemy));

        triggerIndex = 1;
        // The burst starts at time 0 relative to its own start. Its effect and its end trigger
        // both use 0.75, and its check and hit run on ssbsk.Notify.
        ssbsk.SetTriggers(new SkillTriggerBase[]
        {
            //CrossMan_attack02_bloom_a
            new SkillTrigger_PlayFx(triggerIndex++, ssbsk, new SkillTriggerCondition_Time(0f), "CrossMan_attack02_bloom_a", "0|0|0", false, 0.75f, 1f, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_CheckCollider(triggerIndex++, ssbsk, new SkillTriggerCondition_Broadcast(ssbsk.Notify), SkillCollider.OnTriggerType.EnterAndStay,new int[]{(int)CampEnum.Monster, (int)CampEnum.Boss, (int)CampEnum.Biology },SkillTargetEnum.Enemy, 999,0,false),
            new SkillTrigger_Hit(triggerIndex++, ssbsk, new SkillTriggerCondition_Broadcast(ssbsk.Notify), DamageType.AttackPercent, 1f, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForTime(triggerIndex++,ssbsk,new SkillTriggerCondition_Time(0),0.75f)
        });
        ssbsk.SkillPerf = new SkillPerf_NextSkill(ssbsk);
        
        // This must follow the assignment of ssb2.SkillPerf, since it is called on that perf
        // object.
        ssb2.SkillPerf.SetNextSkill(new SubSkillBase[] { ssbsk });


        SubSkillBase ssbse = new SubSkillBase();
        ssbse.Init(ctrl, _dt.SkillId, _dt.SkillId + "21");
        ssbse.SetSkillTarget( new SkillTarget( Vector3.zero,Vector3.zero, "0", SkillTargetEnum.Enemy));

        triggerIndex = 1;
        // ssbse has no flight or hit; it only plays the cast effect and ends on "EndAttack".
        ssbse.SetTriggers(new SkillTriggerBase[]
        {
            //CrossMan_attack02_cast_a
            new SkillTrigger_PlayFxAtAtkPos(triggerIndex++, ssbse, new SkillTriggerCondition_AnimaFinish(ssb2.Ctrl,"StartAttack"), "CrossMan_attack02_cast_a", 1f, new Vector3(0,1f,0),true,true,Vector3.one,false),
            new SkillTrigger_EndTriggerForAni(triggerIndex++,ssbse,new SkillTriggerCondition_Time(0),"EndAttack",false),
        });
        ssbse.SkillPerf = new SkillPerf_NextSkill(ssbse);
        
        result.Add(ssb1);
        result.Add(ssb2);
        result.Add(ssbse);
        return result;
    }

    /// <summary>
    /// Builds the data read by GetFirstSkillBase and registers it and this config under "20000102".
    /// </summary>
    public override void InitConfig()
    {
        _id = "20000102";
        BuffRuneData funcData = new BuffRuneData();
        funcData.SetFunctionBuff(new SkillEffect[] {
            new SkillEffect
            {
                // The buff id resolves to "20000102_23", an attacker-side ImmuneDeBuff.
                skillId = _id + "_" + "23", buffTarget = SkillEffect.BuffTargetType.Atker, effectType = SkillEffectType.ImmuneDeBuff, effectInterval = -1, effectTime = -1,
                buffProbability = 100, FxName = string.Empty, SuperpositionMax = 1
            }
        });

        PointerDt skillPointerDt = new PointerDt(PointerType.Appoint, 10, 100);

        RuneFxData _fxData = new RuneFxData("", "", "", 0,0, "attack_2", "0|0|0",0, 1);

        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 2, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        // Registers the data first and the config second, both keyed by _id.
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
