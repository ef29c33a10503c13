/*
 * Builds skill 20000043 as three projectile sub-skills spread by angle, and registers its rune
 * data. Each loop pass builds one sub-skill whose first SkillTarget vector is -45 * i times
 * Vector3.up. Only the first sub-skill aims and plays the configured animation. All three hold
 * movement, play the projectile effect, check colliders, apply hits and end on "EndAttack".
 * InitConfig has to run before GetFirstSkillBase because the loop reads _dt.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

/// <summary>
/// 魔弹
/// </summary>
public class Skill_20000043 : SkillConfigBase_Abs
{
    public const string ID = "20000043";

    public Skill_20000043()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        // Scale applied to the projectile effect of all three sub-skills.
        float _tarScale = 0.5f;
        List<SubSkillBase> list = new List<SubSkillBase>();

        // Three passes. The count sets both the number of projectiles and the spread, because the
        // angle grows with i.
        for (int i = 0; i < 3; i++)
        {
            SubSkillBase ssb = new SubSkillBase();
            // All three sub-skills share the suffix "2", so they carry identical ids and differ
            // only by position in the list.
            ssb.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
            // i = 0, 1 and 2 give (0, 0, 0), (0, -45, 0) and (0, -90, 0).
            ssb.SetSkillTarget(new SkillTarget(-45 * i * Vector3.up, Vector3.zero, "0", SkillTargetEnum.Enemy));
            int triggerIdx = 1;
            // Only pass 0 gets AimTarget and PlayAnimation, so the animation is started once
            // rather than three times. The other passes repeat the same effect, collider, hit and
            // end triggers.
            if (i == 0)
            {
                ssb.SetTriggers(new SkillTriggerBase[] {
                    new SkillTrigger_AttackMoveHolding(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), true, true,true),
                    new SkillTrigger_AimTarget(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), true, false, 0, false),
                    new SkillTrigger_PlayFx(triggerIdx++, ssb,new SkillTriggerCondition_Time(0),_dt.RuneFxData.Projectile, "0|0.5|0",true,2.5f,_tarScale,0,true, BodyBips.BodyEffectRoot),
                    new SkillTrigger_PlayAnimation(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
                    new SkillTrigger_CheckCollider(triggerIdx++, ssb,new SkillTriggerCondition_Broadcast(ssb.Notify),SkillCollider.OnTriggerType.EnterAndStay,new int[] { 12, 19, 20 },SkillTargetEnum.Enemy, 999, .8f),
                    new SkillTrigger_Hit(triggerIdx++, ssb, new SkillTriggerCondition_Broadcast(ssb.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
                    new SkillTrigger_EndTriggerForAni(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), "EndAttack",true),
                });
            }
            else
            {
                ssb.SetTriggers(new SkillTriggerBase[] {
                    new SkillTrigger_AttackMoveHolding(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), true, true,true),
                    new SkillTrigger_PlayFx(triggerIdx++, ssb,new SkillTriggerCondition_Time(0),_dt.RuneFxData.Projectile, "0|0.5|0",true,2.5f,_tarScale,0,true, BodyBips.BodyEffectRoot),
                    new SkillTrigger_CheckCollider(triggerIdx++, ssb,new SkillTriggerCondition_Broadcast(ssb.Notify),SkillCollider.OnTriggerType.EnterAndStay,new int[] { 12, 19, 20 },SkillTargetEnum.Enemy, 999, .8f),
                    new SkillTrigger_Hit(triggerIdx++, ssb, new SkillTriggerCondition_Broadcast(ssb.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
                    new SkillTrigger_EndTriggerForAni(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), "EndAttack",true),
                });
            }

            // Each sub-skill gets its own perf, and no next skill is set on it in this method.
            ssb.SkillPerf = new SkillPerf_NextSkillInheritPos(ssb);
            list.Add(ssb);
        }

        return list;
    }


    /// <summary>
    /// Builds _dt and registers this config under ID. GetFirstSkillBase depends on it.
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
        RuneFxData rfd = new RuneFxData("", "MageMan_attack1", "MageMan_attack1_hit", 0, 0, "attack_1", "0|0|0", 0);
        _dt = new RuneSkillData(this._id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 2, ptd, rfd);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(this._id, _dt);
        ParseSkillTxt.Instance.AddConfig(this._id, this);
    }
}
