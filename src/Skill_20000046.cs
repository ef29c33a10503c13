/*
 * Defines a charge skill made of one sub-skill. The sub-skill holds attack movement, plays the
 * configured sound after the effect delay, plays the configured animation and scales the caster
 * through ChangeBigger with 0.8 and 1.3. It aims at the target at the start and again on the
 * "StartAttack" animation event, then adds a speed-up buff to the attacker on the "AddBuff" event.
 * InitConfig builds _dt and registers it with ParseSkillTxt, so it must run before
 * GetFirstSkillBase reads _dt.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 充能：主角
/// </summary>
public class Skill_20000046 : SkillConfigBase_Abs
{
    public const string ID = "20000046";

    public Skill_20000046()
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
        // Speed-up effect for the attacker with value 4, -1 time and interval, 100 probability and
        // at most one stack. It reaches the caster only through the AddBuff trigger below, not as
        // the skill's function buff.
        SkillEffect scEffect = new SkillEffect()
        {
            buffTarget = SkillEffect.BuffTargetType.Atker,
            effectType = SkillEffectType.SpeedUp,
            effectTime = -1,
            effectInterval = -1,
            effectValue = 4,
            buffProbability = 100,
            SuperpositionMax = 1,
            FxName = string.Empty,
        };
        ssb1.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(i++, ssb1, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlaySound(i++, ssb1, new SkillTriggerCondition_Time(this._dt.RuneFxData.FxDelay),
                this._dt.RuneFxData.FxSound,
                1f, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_PlayAnimation(i++, ssb1, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Animation),
            new SkillTrigger_AimTarget(i++, ssb1, new SkillTriggerCondition_Time(0f), true, true, 0f, true),
            new SkillTrigger_AimTarget(i++, ssb1,
                new SkillTriggerCondition_AnimaFinish(ssb1.Ctrl, "StartAttack"), true, false, 0, true),
            new SkillTrigger_Aim(i++, ssb1,
                new SkillTriggerCondition_AnimaFinish(ssb1.Ctrl, "StartAttack")),
            new SkillTrigger_ChangeBigger(i++, ssb1, new SkillTriggerCondition_Time(0), 0.8f, 1.3f),
            new SkillTrigger_AddBuff(i++, ssb1, new SkillTriggerCondition_AnimaFinish(ssb1.Ctrl, "AddBuff"),
                new List<SkillEffect>() {scEffect}, true),
        });
        // Ends with a plain SkillPerfBase, unlike the SkillPerf_NextSkill used by the other
        // single-stage skills here.
        ssb1.SkillPerf = new SkillPerfBase(ssb1);
        list.Add(ssb1);
        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        // Pointer values 100 and 9999, larger than the 10 and 100 used by the other skills in this
        // group.
        PointerDt ptD = new PointerDt(PointerType.Appoint, 100, 9999);
        RuneFxData fxData = new RuneFxData("", //释放特效
            "", //动画
            "", //子弹
            0,
            0,
            "Scream", //音效
            "0|0|0"); //对齐偏移
        // HitCount is set to 1 even though this skill's sub-skill has no collider or hit trigger.
        fxData.HitCount = 1;
        BuffRuneData buff = new BuffRuneData();
        // The buff record stays empty, with no function buff set, and the numeric arguments are 0
        // and 1000000000 where the other skills pass 1 and a small number.
        _dt = new RuneSkillData(_id, buff, FunctionType.Function, DamageType.AttackPercent, 0, 1000000000, ptD, fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
