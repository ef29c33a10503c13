/*
 * Defines a two-stage strike and returns both sub-skills in the list, first stage first. Stage one
 * holds attack movement, plays an effect at the attack position and the configured projectile
 * effect in the caster's rotation, starts the animation and aims, then ends on the "EndAttack"
 * event. Stage two waits for the "StartAttack2" animation event, then plays a second collider
 * effect and re-aims. Each stage has its own collider check and hit on its own Notify broadcast,
 * so hits are tracked per stage. InitConfig must run first because both stages read _dt.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 重击：光头者
/// </summary>
public class Skill_20000048 : SkillConfigBase_Abs
{
    public const string ID = "20000048";

    public Skill_20000048()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase ssb1 = new SubSkillBase();
        ssb1.Init(ctrl, this._dt.SkillId, this._dt.SkillId + "1");
        SkillTarget atkTar = new SkillTarget(Vector3.zero, Vector3.zero, "0",
            (SkillTargetEnum) this._dt.RuneFxData.SkillTarget, false);
        ssb1.SetSkillTarget(atkTar);
        int i = 1;
        // In stage one the projectile effect gets 6 in the slot where the other skills pass values
        // near 1, and the collider check passes 0.5.
        ssb1.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(i++, ssb1, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlayFxAtAtkPos(i++, ssb1, new SkillTriggerCondition_Time(0),
                "ScreamingToFuck", 0.9f, new Vector3(0f, 0f), false, true, Vector3.one, false),
            new SkillTrigger_PlayFxInSelfRotation(i++, ssb1, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Projectile, 6f,
                new Vector3(0f, 0f), true, true, Vector3.one, true, false),
            new SkillTrigger_PlayAnimation(i++, ssb1, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(i++, ssb1, new SkillTriggerCondition_Time(0f), "EndAttack", true),
            new SkillTrigger_AimTarget(i++, ssb1, new SkillTriggerCondition_Time(0), true, false, 0f, true),
            new SkillTrigger_CheckCollider(i++, ssb1,
                new SkillTriggerCondition_Broadcast(ssb1.Notify),
                SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 999f, 0.5f, false),
            new SkillTrigger_Hit(i++, ssb1,
                new SkillTriggerCondition_Broadcast(ssb1.Notify),
                DamageType.AttackPercent, 1f, 999, this._dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
        });
        ssb1.SkillPerf = new SkillPerf_NextSkill(ssb1);
        // Stage two has no PlayAnimation trigger of its own; its effect and its aim wait on the
        // "StartAttack2" event from the animation, and it ends on "EndAttack" like stage one.
        SubSkillBase ssb2 = new SubSkillBase();
        ssb2.Init(ctrl, this._dt.SkillId, this._dt.SkillId + "2");
        SkillTarget atkTar2 = new SkillTarget(Vector3.zero, Vector3.zero, "0",
            (SkillTargetEnum) this._dt.RuneFxData.SkillTarget, false);
        ssb2.SetSkillTarget(atkTar2);
        i = 1;
        // Trigger numbering restarts at 1 for stage two because i was reset above. This stage's
        // collider check passes 0.1.
        ssb2.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_PlayFxInSelfRotation(i++, ssb2, new SkillTriggerCondition_AnimaFinish(ssb2.Ctrl, "StartAttack2"),
                "GruntMan_attack2_sec_Collider", 0.4f, new Vector3(0f, 0f), true, true, Vector3.one, true, false),
            new SkillTrigger_EndTriggerForAni(i++, ssb2, new SkillTriggerCondition_Time(0f), "EndAttack", true),
            new SkillTrigger_CheckCollider(i++, ssb2,
                new SkillTriggerCondition_Broadcast(ssb2.Notify),
                SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 999f, 0.1f, false),
            new SkillTrigger_Hit(i++, ssb2,
                new SkillTriggerCondition_Broadcast(ssb2.Notify),
                DamageType.AttackPercent, 1f, 999, this._dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
            new SkillTrigger_AimTarget(i++, ssb2, new SkillTriggerCondition_AnimaFinish(ssb2.Ctrl, "StartAttack2"), true, false,
                0f, true),
        });
        ssb2.SkillPerf = new SkillPerf_NextSkill(ssb2);
        // Both stages are returned directly in order, unlike Skill_20000049, which chains its
        // second stage through SetNextSkill.
        list.Add(ssb1);
        list.Add(ssb2);
        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buff = new BuffRuneData();
        buff.SetFunctionBuff(new SkillEffect()
        {
            skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced,//免疫减益buff
            buffTarget = SkillEffect.BuffTargetType.Atker,
            effectType = SkillEffectType.ImmuneDeBuff,
            effectInterval = -1,
            effectTime = -1,
            buffProbability = 100,
            FxName = string.Empty,
            SuperpositionMax = 1,
        });
        // SelfArea pointer instead of the Appoint pointer used by the single-target skills here.
        PointerDt ptD = new PointerDt(PointerType.SelfArea, 10, 100);
        RuneFxData fxData = new RuneFxData("", //释放特效
            "GruntMan_attack2", //动画
            "", //子弹
            0,
            0,
            "swing", //音效
            "0|0|0"); //对齐偏移
        // The numeric arguments are 1 and 2, as in Skill_20000049; IgnoreInitCd is set afterwards.
        _dt = new RuneSkillData(_id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 2, ptD, fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
