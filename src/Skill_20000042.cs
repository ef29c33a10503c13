/*
 * Builds skill 20000042 as three returned sub-skills plus one chained follow-up, and registers its
 * rune data. InitConfig has to run first because every sub-skill reads _dt. The first sub-skill
 * holds movement, plays the configured animation and aims. The second and third wait on the
 * "StartAttack" animation event: one launches a projectile on a Follow flight, and the other plays
 * a cast effect at the attack position. The projectile's SkillPerf is given a bloom sub-skill as
 * its next skill. That bloom sub-skill carries its own collider and hit checks and ends after 0.75
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

/// <summary>
/// 连射
/// </summary>
public class Skill_20000042 : SkillConfigBase_Abs
{
    public const string ID = "20000042";

    /// <summary>
    /// These are fields rather than locals. They are read only by the projectile sub-skill ssb12:
    /// the scale for its effect, and the speed and distance for its Follow flight.
    /// </summary>
    private float tarScale = 1f;
    private float tarSpeed = 10;
    private float tarDistance = 60;

    public Skill_20000042()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase ssb1 = new SubSkillBase();
        // Opening sub-skill, with suffix "1". Its target kind comes from the rune data.
        ssb1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        ssb1.SetSkillTarget(skillTarget);
        int index = 1;
        ssb1.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_AttackMoveHolding(index++, ssb1, new SkillTriggerCondition_Time(0), true, true,true),

            new SkillTrigger_PlayAnimation(index++, ssb1, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(index++, ssb1, new SkillTriggerCondition_Time(0), "EndAttack",true),
            new SkillTrigger_AimTarget(index++, ssb1, new SkillTriggerCondition_Time(0), true,true, 0, true),
        });
        ssb1.SkillPerf = new SkillPerf_NextSkill(ssb1);

        // Projectile sub-skill with suffix "2". The four sub-skills here use the suffixes "1",
        // "2", "21" and "211".
        SubSkillBase ssb12 = new SubSkillBase();
        ssb12.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        ssb12.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        index = 1;
        // The effect and the Follow flight both wait on "StartAttack". The collider check and hit
        // wait on this sub-skill's own Notify. The end trigger waits for "EndAttack".
        ssb12.SetTriggers(new SkillTriggerBase[] {

            new SkillTrigger_PlayFx(index++, ssb12,new SkillTriggerCondition_AnimaFinish(ssb12.Ctrl, "StartAttack"), "CrossMan_attack02_projectile", "0|0|0", false, 0, tarScale, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(index++, ssb12, new SkillTriggerCondition_AnimaFinish(ssb12.Ctrl,"StartAttack"),FlyType.Follow,new FlyAction.FlyParam(tarSpeed,tarDistance)),

            new SkillTrigger_CheckCollider(index++, ssb12,new SkillTriggerCondition_Broadcast(ssb12.Notify),SkillCollider.OnTriggerType.EnterAndStay,new int[] { 12, 19, 20 },SkillTargetEnum.Enemy),
            new SkillTrigger_Hit(index++, ssb12, new SkillTriggerCondition_Broadcast(ssb12.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit,
                new SkillEffect[0], "", BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(index++, ssb12, new SkillTriggerCondition_Time(0), "EndAttack",false),
        });
        // This perf type is the one given a follow-up here, with ssb2 attached a few lines below.
        ssb12.SkillPerf = new SkillPerf_NextSkillInheritPos(ssb12);

        SubSkillBase ssb2 = new SubSkillBase();
        // Bloom sub-skill with suffix "211". It is reached through ssb12's SkillPerf, not through
        // the returned list.
        ssb2.Init(ctrl, _dt.SkillId, _dt.SkillId + "211");
        ssb2.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        index = 1;
        // The bloom effect and the timed end both use 0.75, so the sub-skill ends together with
        // the effect. Hits are driven by ssb2's own Notify.
        ssb2.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_PlayFx(index++,ssb2, new SkillTriggerCondition_Time(0),
                "CrossMan_attack02_bloom", "0|0|0", false,
                0.75f, 1, 0,true, BodyBips.BodyEffectRoot),
            new SkillTrigger_CheckCollider(index++, ssb2,new SkillTriggerCondition_Broadcast(ssb2.Notify),SkillCollider.OnTriggerType.EnterAndStay,new int[] { 12, 19, 20 },SkillTargetEnum.Enemy),
            new SkillTrigger_Hit(index++, ssb2, new SkillTriggerCondition_Broadcast(ssb2.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit,
                new SkillEffect[0], "", BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForTime(index++, ssb2, new SkillTriggerCondition_Time(0), 0.75f, true, ""),
        });
        ssb2.SkillPerf = new SkillPerf_NextSkill(ssb2);

        ssb12.SkillPerf.SetNextSkill(new SubSkillBase[] { ssb2 });

        // Cast-effect sub-skill with suffix "21". Its effect trigger listens for "StartAttack" on
        // ssb12.Ctrl rather than on ssb21.Ctrl.
        SubSkillBase ssb21 = new SubSkillBase();
        ssb21.Init(ctrl, _dt.SkillId, _dt.SkillId + "21");
        ssb21.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        index = 1;
        ssb21.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_PlayFxAtAtkPos(index++, ssb21, new SkillTriggerCondition_AnimaFinish(ssb12.Ctrl, "StartAttack"), "CrossMan_attack02_cast", 1f, new Vector3(0, 1, 0), true, true, Vector3.one, false),
            new SkillTrigger_EndTriggerForAni(index++, ssb21, new SkillTriggerCondition_Time(0), "EndAttack", false),
        });
        ssb21.SkillPerf = new SkillPerf_NextSkill(ssb21);

        // List order: opening, projectile, cast effect. The bloom sub-skill is not included.
        list.Add(ssb1);
        list.Add(ssb12);
        list.Add(ssb21);
        return list;
    }


    /// <summary>
    /// Builds _dt and registers this config under ID. It must run before GetFirstSkillBase, which
    /// reads _dt.
    /// </summary>
    public override void InitConfig()
    {
        this._id = ID;
        var buff = new BuffRuneData();
        var skillEffect = new SkillEffect
        {
            skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced,
            buffTarget = SkillEffect.BuffTargetType.Atker,
            effectType = SkillEffectType.ImmuneDeBuff,
            effectInterval = -1,
            effectTime = -1,
            buffProbability = 100,
            FxName = string.Empty,
            SuperpositionMax = 1
        };
        buff.SetFunctionBuff(new SkillEffect[] { skillEffect });
        var ptd = new PointerDt(PointerType.Appoint, 10, 100);
        RuneFxData rfd = new RuneFxData("", "", "", 0, 0, "attack_2", "0|0|0", 0);
        _dt = new RuneSkillData(this._id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 2, ptd, rfd);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(this._id, _dt);
        ParseSkillTxt.Instance.AddConfig(this._id, this);
    }
}
