/*
 * Defines a jump strike in two stages. Only the first stage is returned; the second is attached as
 * the first stage's next skill through SetNextSkill. Stage one holds attack movement and plays the
 * animation, jumps ignoring terrain on the "StartAni" event, and ends on "EndAni". Stage two holds
 * movement, plays the projectile effect and ends on "EndAttack"; its collider check and hit fire
 * on its own Notify broadcast. InitConfig must precede GetFirstSkillBase because both stages read
 * _dt.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 跳斩：光头者
/// </summary>
public class Skill_20000049 : SkillConfigBase_Abs
{
    public const string ID = "20000049";

    public Skill_20000049()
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
        // The jump trigger fires on the "StartAni" animation event and receives 0, 0.5 and 12.
        ssb1.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(i++, ssb1, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlayAnimation(i++, ssb1, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(i++, ssb1, new SkillTriggerCondition_Time(0f), "EndAni", true),
            new SkillTrigger_JumpIgnoreTerrain2(i++, ssb1,
                new SkillTriggerCondition_AnimaFinish(ssb1.Ctrl, "StartAni"), 0, 0.5f, 12f),
        });
        ssb1.SkillPerf = new SkillPerf_NextSkill(ssb1);
        // Stage two is built with its own id suffix "2" and its own target, but it is reachable
        // only through stage one's SkillPerf, not through the returned list.
        SubSkillBase ssb2 = new SubSkillBase();
        ssb2.Init(ctrl, this._dt.SkillId, this._dt.SkillId + "2");
        SkillTarget atkTar2 = new SkillTarget(Vector3.zero, Vector3.zero, "0",
            (SkillTargetEnum) this._dt.RuneFxData.SkillTarget, false);
        ssb2.SetSkillTarget(atkTar2);
        // Trigger ids restart at 1 for stage two.
        i = 1;
        ssb2.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(i++, ssb2, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlayFxInSelfRotation(i++, ssb2, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Projectile, 1.3f,
                new Vector3(0f, 0f), true, true, Vector3.one, false, false),
            new SkillTrigger_EndTriggerForAni(i++, ssb2, new SkillTriggerCondition_Time(0f), "EndAttack", true),
            new SkillTrigger_CheckCollider(i++, ssb2,
                new SkillTriggerCondition_Broadcast(ssb2.Notify),
                SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 999f, 0.5f, false),
            new SkillTrigger_Hit(i++, ssb2,
                new SkillTriggerCondition_Broadcast(ssb2.Notify),
                DamageType.AttackPercent, 1f, 999, this._dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
        });
        ssb2.SkillPerf = new SkillPerf_NextSkill(ssb2);
        // This links the stages: SetNextSkill is called on stage one's SkillPerf with a
        // one-element array holding stage two, after both SkillPerf objects exist.
        ssb1.SkillPerf.SetNextSkill(new[] {ssb2});
        // Only stage one goes into the returned list.
        list.Add(ssb1);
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
        // SelfArea pointer, as in Skill_20000048.
        PointerDt ptD = new PointerDt(PointerType.SelfArea, 10, 100);
        RuneFxData fxData = new RuneFxData("", //释放特效
            "GruntMan_attack3", //动画
            "", //子弹
            0,
            0,
            "jump", //音效
            "0|0|0"); //对齐偏移
        // The numeric arguments are 1 and 2; IgnoreInitCd is set afterwards.
        _dt = new RuneSkillData(_id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 2, ptD, fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
