/*
 * Configures rune skill 20000095 as a chain of dash attacks. InitConfig builds the rune data in
 * _dt and registers it, and GetFirstSkillBase reads _dt's SkillId and RuneFxData to build nine
 * SubSkillBase stages. Every stage gets a target, a list of numbered triggers and a
 * SkillPerf_NextSkill. Triggers fire on a time, an animation-finish condition or a broadcast of
 * that stage's own Notify. After the opening stage come four pairs, keyed to Attack1 through
 * Attack4. In each pair, a dash stage plays an effect, flies in a line, checks colliders and hits,
 * and its companion plays an effect at the attack position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides both GetFirstSkillBase and InitConfig of Skill_20000038, and neither override calls
/// the base implementation.
/// </summary>
public class Skill_20000095 : Skill_20000038
{

    public Skill_20000095()
    {        
    }

    /// <summary>
    /// Builds the stages from _dt, so InitConfig must already have assigned it. If _dt.SkillId is
    /// "20000095", the stage ids come out as "200000951", "200000952", "2000009521" and so on.
    /// </summary>
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        // Passed unchanged to all five AimTarget triggers (skill_1 through skill_5), so editing it
        // changes aiming in every stage at once.
        bool lookOnce = false;
        // Fills the PlayFx argument slot that Skill_20000100 fills with its fxScale. It is not
        // passed to any Fly trigger.
        float _moveSpeedInc = 0.5f;
        // Speed and range for every dash FlyParam. skill_2 to skill_4 use 25 and 30, while skill_5
        // uses 25 * 2f = 50 with the same 30.
        float _moveSpeed = 25;
        float _jumpRange = 30;

        List<SubSkillBase> skillBaseList = new List<SubSkillBase>();

        SubSkillBase skill_1 = new SubSkillBase();
        skill_1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        // The later stages hard-code SkillTargetEnum.Enemy, but this opening stage casts its
        // target kind from the rune fx data built in InitConfig.
        SkillTarget target_1 = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skill_1.SetSkillTarget(target_1);
        // j starts at 1 and is post-incremented per trigger, so the six triggers get ids 1 to 6 in
        // argument order. Inserting one renumbers every trigger after it. The later stages use
        // their own counters (i, k, m, n, x, y, z, o) the same way.
        int j = 1;
        // All triggers here start at time 0 except the second PlayAnimation. That one waits for
        // the AniEnd animation condition, so attack_2 follows the first animation instead of
        // overlapping it. Only this stage passes the extra true to EndTriggerForAni.
        skill_1.SetTriggers(

            new SkillTrigger_AttackMoveHolding(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlayAnimation(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_PlayAnimation(j++, skill_1, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_1.Ctrl, "AniEnd"), "attack_2"),
            new SkillTrigger_EndTriggerForAni(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack", true),
            new SkillTrigger_AimTarget(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), true, lookOnce),
            new SkillTrigger_PlayFxAtAtkPos(j++, skill_1, new SkillTrigger.SkillTriggerCondition_Time(0), "ScreamingToFuck", 0.9f, new Vector3(0, 0, 0), false, true, Vector3.one, false)
            );

        // Each stage gets its own SkillPerf_NextSkill bound to that stage.
        skill_1.SkillPerf = new SkillPerf_NextSkill(skill_1);


        SubSkillBase skill_2 = new SubSkillBase();
        skill_2.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        // From here on, every stage targets SkillTargetEnum.Enemy with zero vectors.
        SkillTarget target_2 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_2.SetSkillTarget(target_2);
        int i = 1;
        // The effect, the Fly and the AimTarget all wait for the Attack1 condition. CheckCollider
        // and Hit both key off this stage's Notify broadcast, not off time or animation. Hit deals
        // AttackPercent damage with factor 1 and uses _dt.RuneFxData.Hit.
        skill_2.SetTriggers(

            new SkillTrigger_PlayFx(i++, skill_2, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_2.Ctrl, "Attack1"), "Swordman_004_5_a", "0|-1|0", false, 0, _moveSpeedInc, 0, true, rootPos: BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(i++, skill_2, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_2.Ctrl, "Attack1")
            , FlyType.Line, new FlyAction.FlyParam(_moveSpeed, _jumpRange), 0.1f, true, false),
            new SkillTrigger_CheckCollider(i++, skill_2, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_2.Notify),
            SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 },
            SkillTargetEnum.Enemy, 999, 0, false),
            new SkillTrigger.SkillTrigger_Hit(i++, skill_2, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_2.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", skillRootPos: BodyBips.BodySurroundRoot),
            new SkillTrigger_AimTarget(i++, skill_2, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_2.Ctrl, "Attack1"), true, lookOnce),
            new SkillTrigger_EndTriggerForAni(i++, skill_2, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );


        skill_2.SkillPerf = new SkillPerf_NextSkill(skill_2);

        SubSkillBase skill_21 = new SubSkillBase();
        // Companion to skill_2. On the same Attack1 condition it plays an effect at the attack
        // position with offset (0, -1, 0) and scale 1, then ends.
        skill_21.Init(ctrl, _dt.SkillId, _dt.SkillId + "21");
        SkillTarget target_21 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_21.SetSkillTarget(target_21);
        int k = 1;
        skill_21.SetTriggers(
            new SkillTrigger_PlayFxAtAtkPos(k++, skill_21, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_21.Ctrl, "Attack1"), "Swordman_004_1_a", 1f, new Vector3(0, -1, 0), true, true, Vector3.one, false),
            new SkillTrigger_EndTriggerForAni(k++, skill_21, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );

        skill_21.SkillPerf = new SkillPerf_NextSkill(skill_21);


        SubSkillBase skill_3 = new SubSkillBase();
        // Same trigger layout as skill_2, but keyed to Attack2 with a different effect, and the
        // dash uses the shared 25 and 30.
        skill_3.Init(ctrl, _dt.SkillId, _dt.SkillId + "3");
        SkillTarget target_3 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_3.SetSkillTarget(target_3);
        int m = 1;
        skill_3.SetTriggers(

            new SkillTrigger_PlayFx(m++, skill_3, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_3.Ctrl, "Attack2"), "Swordman_004_6_a", "0|-1|0", false, 0, _moveSpeedInc, 0, true, rootPos: BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(m++, skill_3, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_3.Ctrl, "Attack2")
            , FlyType.Line, new FlyAction.FlyParam(_moveSpeed, _jumpRange), 0.1f, true, false),
            new SkillTrigger_CheckCollider(m++, skill_3, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_3.Notify),
            SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 },
            SkillTargetEnum.Enemy, 999, 0, false),
            new SkillTrigger.SkillTrigger_Hit(m++, skill_3, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_3.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", skillRootPos: BodyBips.BodySurroundRoot),
            new SkillTrigger_AimTarget(m++, skill_3, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_3.Ctrl, "Attack2"), true, lookOnce),
            new SkillTrigger_EndTriggerForAni(m++, skill_3, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );


        skill_3.SkillPerf = new SkillPerf_NextSkill(skill_3);

        SubSkillBase skill_31 = new SubSkillBase();
        // Companion to skill_3, keyed to Attack2 like its dash stage.
        skill_31.Init(ctrl, _dt.SkillId, _dt.SkillId + "31");
        SkillTarget target_31 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_31.SetSkillTarget(target_31);
        int n = 1;
        skill_31.SetTriggers(
            new SkillTrigger_PlayFxAtAtkPos(n++, skill_31, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_31.Ctrl, "Attack2"), "Swordman_004_2_a", 1f, new Vector3(0, -1, 0), true, true, Vector3.one, false),
            new SkillTrigger_EndTriggerForAni(n++, skill_31, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );

        skill_31.SkillPerf = new SkillPerf_NextSkill(skill_31);

        SubSkillBase skill_4 = new SubSkillBase();
        // Third dash: the skill_2 layout keyed to Attack3.
        skill_4.Init(ctrl, _dt.SkillId, _dt.SkillId + "4");
        SkillTarget target_4 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_4.SetSkillTarget(target_4);
        int x = 1;
        skill_4.SetTriggers(
            new SkillTrigger_PlayFx(x++, skill_4, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_4.Ctrl, "Attack3"), "Swordman_004_7_a", "0|-1|0", false, 0, _moveSpeedInc, 0, true, rootPos: BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(x++, skill_4, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_4.Ctrl, "Attack3")
            , FlyType.Line, new FlyAction.FlyParam(_moveSpeed, _jumpRange), 0.1f, true, false),
            new SkillTrigger_CheckCollider(x++, skill_4, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_4.Notify),
            SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 },
            SkillTargetEnum.Enemy, 999, 0, false),
            new SkillTrigger.SkillTrigger_Hit(x++, skill_4, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_4.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", skillRootPos: BodyBips.BodySurroundRoot),
            new SkillTrigger_AimTarget(x++, skill_4, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_4.Ctrl, "Attack3"), true, lookOnce),
            new SkillTrigger_EndTriggerForAni(x++, skill_4, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );

        skill_4.SkillPerf = new SkillPerf_NextSkill(skill_4);

        SubSkillBase skill_41 = new SubSkillBase();
        // Companion to skill_4, keyed to Attack3.
        skill_41.Init(ctrl, _dt.SkillId, _dt.SkillId + "41");
        SkillTarget target_41 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_41.SetSkillTarget(target_41);
        int y = 1;
        skill_41.SetTriggers(
            new SkillTrigger_PlayFxAtAtkPos(y++, skill_41, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_41.Ctrl, "Attack3"), "Swordman_004_3_a", 1f, new Vector3(0, -1, 0), true, true, Vector3.one, false),
            new SkillTrigger_EndTriggerForAni(y++, skill_41, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );

        skill_41.SkillPerf = new SkillPerf_NextSkill(skill_41);


        SubSkillBase skill_5 = new SubSkillBase();
        // Last dash, keyed to Attack4. It is the only stage whose FlyParam speed is scaled, by 2f.
        skill_5.Init(ctrl, _dt.SkillId, _dt.SkillId + "5");
        SkillTarget target_5 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_5.SetSkillTarget(target_5);
        int z = 1;
        skill_5.SetTriggers(

            new SkillTrigger_PlayFx(z++, skill_5, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_5.Ctrl, "Attack4"), "Swordman_004_8_a", "0|-1|0", false, 0, _moveSpeedInc, 0, true, rootPos: BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(z++, skill_5, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_5.Ctrl, "Attack4")
            , FlyType.Line, new FlyAction.FlyParam(_moveSpeed * 2f , _jumpRange), 0.1f, true, false),
            new SkillTrigger_CheckCollider(z++, skill_5, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_5.Notify),
            SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 },
            SkillTargetEnum.Enemy, 999, 0, false),
            new SkillTrigger.SkillTrigger_Hit(z++, skill_5, new SkillTrigger.SkillTriggerCondition_Broadcast(skill_5.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", skillRootPos: BodyBips.BodySurroundRoot),
            new SkillTrigger_AimTarget(z++, skill_5, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_5.Ctrl, "Attack4"), true, lookOnce),
            new SkillTrigger_EndTriggerForAni(z++, skill_5, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );

        skill_5.SkillPerf = new SkillPerf_NextSkill(skill_5);


        SubSkillBase skill_51 = new SubSkillBase();
        // Companion to skill_5, keyed to Attack4.
        skill_51.Init(ctrl, _dt.SkillId, _dt.SkillId + "51");
        SkillTarget target_51 = new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy, false);
        skill_51.SetSkillTarget(target_51);
        int o = 1;
        skill_51.SetTriggers(
            new SkillTrigger_PlayFxAtAtkPos(o++, skill_51, new SkillTrigger.SkillTriggerCondition_AnimaFinish(skill_51.Ctrl, "Attack4"), "Swordman_004_4_a", 1f, new Vector3(0, -1, 0), true, true, Vector3.one, false),
            new SkillTrigger_EndTriggerForAni(o++, skill_51, new SkillTrigger.SkillTriggerCondition_Time(0), "EndAttack")
            );

        skill_51.SkillPerf = new SkillPerf_NextSkill(skill_51);

        // The list order sets each stage's position: 1, 2, 21, 3, 31, 4, 41, 5, 51. Each dash
        // stage sits directly before its companion.
        skillBaseList.Add(skill_1);
        skillBaseList.Add(skill_2);
        skillBaseList.Add(skill_21);
        skillBaseList.Add(skill_3);
        skillBaseList.Add(skill_31);
        skillBaseList.Add(skill_4);
        skillBaseList.Add(skill_41);
        skillBaseList.Add(skill_5);
        skillBaseList.Add(skill_51);

        return skillBaseList;
    }

    /// <summary>
    /// Creates the rune data that GetFirstSkillBase depends on and registers it, so this must run
    /// before any stage list is built.
    /// </summary>
    public override void InitConfig()
    {
        // _id feeds the buff effect's skillId and both registry keys below.
        _id = "20000095";
        BuffRuneData functionBuffData = new BuffRuneData();
        // A single functional buff: an ImmuneDeBuff effect on the attacker with probability 100
        // and at most one stack. Its skillId joins _id, "_" and the integer value of
        // DeBuffIDEnum.CantBeSilenced.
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
        PointerDt pt = new PointerDt(PointerType.Appoint,10,100);
        RuneFxData fxData = new RuneFxData("", "", "", 0, 0, "roar1");
        // Wraps _id, the buff data, the pointer data and the fx data. GetFirstSkillBase later
        // reads SkillId and RuneFxData from this object.
        _dt = new RuneSkillData(_id, functionBuffData, FunctionType.Function, DamageType.AttackPercent, 1f , 2, pt, fxData );
        _dt.IgnoreInitCd = true;
        // Registers the data under _id. The next call registers this config object under the same
        // key, so both lookups share one id.
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);


        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }



}
