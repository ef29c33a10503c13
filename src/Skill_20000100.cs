/*
 * Configures rune skill 20000100 as a five-stage ranged attack, derived directly from
 * SkillConfigBase_Abs. InitConfig creates and registers the rune data in _dt, and
 * GetFirstSkillBase reads _dt's SkillId and RuneFxData. The opening stage aims, animates and shows
 * a ground warning. Three projectile stages and one cast-effect stage then fire on the StartAttack
 * animation condition. The projectile stages share speed, distance and hit setup and differ only
 * in the first SkillTarget vector, the Fly flags and whether they show a warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill_20000100 : SkillTrigger.SkillConfigBase_Abs
{

    public Skill_20000100()
    {
    }

    /// <summary>
    /// Needs InitConfig to have assigned _dt first. The returned order is 1, 2, 21, 3, 4.
    /// </summary>
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        // Fills the same PlayFx slot for all three projectile stages.
        float fxScale = 1;
        // flySpeed and flyDistance go into all three projectile FlyParams, so editing them changes
        // every projectile at once.
        float flySpeed = 60;
        float flyDistance = 120;
        // effectEndDur and effectScale are passed to the three CubeWarningTween warnings in
        // skill_1, skill_3 and skill_4. Each warning also uses delET 0.5, offset (0, 0.075, 0) and
        // a 0.1 start time.
        float effectEndDur = 0.8f;
        Vector3 effectScale = new Vector3(0.4f, 1, 15);
        List<SubSkillBase> skillBaseList = new List<SubSkillBase>();

        SubSkillBase skill_1 = new SubSkillBase();
        skill_1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        // Like 20000095, only the opening stage takes its target kind from the rune fx data; the
        // other stages hard-code Enemy.
        SkillTarget target_1 = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skill_1.SetSkillTarget(target_1);
        // j is post-incremented per trigger, giving ids 1 to 5 in argument order.
        int j = 1;
        // The opening of 20000095 without the second animation: AimTarget gets a literal false,
        // and the warning alone waits 0.1 while the rest start at time 0.
        skill_1.SetTriggers(

            new SkillTrigger_AttackMoveHolding(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlayAnimation(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack", true),
            new SkillTrigger_AimTarget(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), true, false),
            new SkillTrigger_PlayFxWarning(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0.1f), "CubeWarningTween", effectEndDur, new Vector3(0, 0.075f, 0), true, true, effectScale : effectScale, delET : 0.5f)
            );

        skill_1.SkillPerf = new SkillPerf_NextSkill(skill_1);

        //01StartAttack

        SubSkillBase skill_2 = new SubSkillBase();
        skill_2.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        SkillTarget target_2 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_2.SetSkillTarget(target_2);
        int i = 1;
        // The projectile effect (offset "0|0.5|0") and the Fly both wait for StartAttack. This Fly
        // passes false, true where skill_3 and skill_4 pass true, false. Hit passes
        // BodySurroundRoot as parent, not as skillRootPos like 20000095.
        skill_2.SetTriggers(

            new SkillTrigger_PlayFx(i++, skill_2,
            new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_2.Ctrl, "StartAttack"), "CrossMan_attack01_projectile_a", "0|0.5|0", false, 0, fxScale, 0, true, rootPos: BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(i++, skill_2, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_2.Ctrl, "StartAttack")
            , FlyType.Line, new FlyAction.FlyParam(flySpeed, flyDistance), 0, false, true),
            new SkillTrigger_CheckCollider(i++, skill_2, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_2.Notify),
            SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 },
            SkillTargetEnum.Enemy, 999, 0, false),
            new SkillTrigger.SkillTrigger_Hit(i++, skill_2, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_2.Notify),
            DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", parent: BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(i++, skill_2, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );


        skill_2.SkillPerf = new SkillPerf_NextSkill(skill_2);

        //02StartAttack

        SubSkillBase skill_21 = new SubSkillBase();
        skill_21.Init(ctrl, _dt.SkillId, _dt.SkillId + "21");
        SkillTarget target_21 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_21.SetSkillTarget(target_21);
        int k = 1;
        // Cast-effect companion. On StartAttack it plays an effect at the attack position with no
        // offset, then ends; it has no Fly or Hit.
        skill_21.SetTriggers(
            new SkillTrigger_PlayFxAtAtkPos(k++, skill_21, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_21.Ctrl, "StartAttack"), "CrossMan_attack02_cast_a", 1f, new Vector3(0, 0, 0), true, true, Vector3.one, false),
            new SkillTrigger_EndTriggerForAni(k++, skill_21, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );

        skill_21.SkillPerf = new SkillPerf_NextSkill(skill_21);

        //00StartAttack

        SubSkillBase skill_3 = new SubSkillBase();
        skill_3.Init(ctrl, _dt.SkillId, _dt.SkillId + "3");
        // The first SkillTarget vector is (0, 30, 0) here, zero in skill_2 and (0, -30, 0) in
        // skill_4. Otherwise this stage's target matches theirs.
        SkillTarget target_3 = new SkillTarget(new Vector3(0, 30, 0), Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_3.SetSkillTarget(target_3);
        int m = 1;
        // Same first five triggers as skill_2, but with Fly flags true, false and a warning
        // appended as trigger 6.
        skill_3.SetTriggers(

            new SkillTrigger_PlayFx(m++, skill_3, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_3.Ctrl, "StartAttack"), "CrossMan_attack01_projectile_a", "0|0.5|0", false, 0, fxScale, 0, true, rootPos: BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(m++, skill_3, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_3.Ctrl, "StartAttack")
            , FlyType.Line, new FlyAction.FlyParam(flySpeed, flyDistance), 0, true, false),
            new SkillTrigger_CheckCollider(m++, skill_3, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_3.Notify),
            SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 },
            SkillTargetEnum.Enemy, 999, 0, false),
            new SkillTrigger.SkillTrigger_Hit(m++, skill_3, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_3.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", parent: BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(m++, skill_3, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack"),
            new SkillTrigger_PlayFxWarning(m++, skill_3, new SkillTrigger.SkillTriggerCondition_Time(0.1f), "CubeWarningTween", effectEndDur, new Vector3(0, 0.075f, 0), true, true, effectScale: effectScale, delET: 0.5f)
            );


        skill_3.SkillPerf = new SkillPerf_NextSkill(skill_3);

        //03StartAttack

        SubSkillBase skill_4 = new SubSkillBase();
        skill_4.Init(ctrl, _dt.SkillId, _dt.SkillId + "4");
        // Mirror of skill_3 with (0, -30, 0) as the first SkillTarget vector. The triggers match
        // skill_3's.
        SkillTarget target_4 = new SkillTarget(new Vector3(0, -30, 0), Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_4.SetSkillTarget(target_4);
        int x = 1;
        skill_4.SetTriggers(

            new SkillTrigger_PlayFx(x++, skill_4, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_4.Ctrl, "StartAttack"), "CrossMan_attack01_projectile_a", "0|0.5|0", false, 0, fxScale, 0, true, rootPos: BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(x++, skill_4, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_4.Ctrl, "StartAttack")
            , FlyType.Line, new FlyAction.FlyParam(flySpeed, flyDistance), 0, true, false),
            new SkillTrigger_CheckCollider(x++, skill_4, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_4.Notify),
            SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 },
            SkillTargetEnum.Enemy, 999, 0, false),
            new SkillTrigger.SkillTrigger_Hit(x++, skill_4, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_4.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", parent: BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(x++, skill_4, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack"),
            new SkillTrigger_PlayFxWarning(x++, skill_4, new SkillTrigger.SkillTriggerCondition_Time(0.1f), "CubeWarningTween", effectEndDur, new Vector3(0, 0.075f, 0), true, true, effectScale: effectScale, delET: 0.5f)
            );

        skill_4.SkillPerf = new SkillPerf_NextSkill(skill_4);

        // skill_3 and skill_4 have no companion stage, so the list holds five stages.
        skillBaseList.Add(skill_1);
        skillBaseList.Add(skill_2);
        skillBaseList.Add(skill_21);
        skillBaseList.Add(skill_3);
        skillBaseList.Add(skill_4);
        return skillBaseList;
    }

    /// <summary>
    /// Creates the _dt that GetFirstSkillBase reads, so it has to run before the stage list is
    /// built.
    /// </summary>
    public override void InitConfig()
    {
        _id = "20000100";
        BuffRuneData functionBuffData = new BuffRuneData();
        // The same single ImmuneDeBuff attacker buff as the 20000095 to 20000099 configs, with its
        // skillId built from this _id.
        functionBuffData.SetFunctionBuff(
                new SkillEffect[]
                {
                    new SkillEffect() {skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced,
                    buffTarget = SkillEffect.BuffTargetType.Atker,
                    effectType = SkillEffectType.ImmuneDeBuff,
                    effectInterval = -1,
                    effectTime = -1,
                    buffProbability = 100,
                    FxName = string.Empty,
                    SuperpositionMax =  1
                    } }
            );
        PointerDt pt = new PointerDt(PointerType.Appoint, 10, 100);
        // Only the third fx string is filled. Every Hit trigger above reads _dt.RuneFxData.Hit
        // from this object.
        RuneFxData fxData = new RuneFxData("", "", "CrossMan_attack01_hit", 0, 0, "attack_2");
        _dt = new RuneSkillData(_id, functionBuffData, FunctionType.Function, DamageType.AttackPercent, 1, 2, pt, fxData);
        _dt.IgnoreInitCd = true;
        // Registers the data and then this config object under the same _id key.
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }


}
