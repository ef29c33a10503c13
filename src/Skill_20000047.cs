/*
 * Defines a single-strike skill made of one sub-skill. The sub-skill holds attack movement, plays
 * the configured projectile effect in the caster's rotation, plays the configured animation and
 * aims at the target, all at time 0. It ends itself on the "EndAttack" animation event. Collider
 * check and hit triggers wait on the sub-skill's Notify broadcast and deal attack-percent damage
 * to enemies. InitConfig gives the caster a debuff-immunity function buff and registers _dt, which
 * GetFirstSkillBase reads, so InitConfig must come first.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 魔法飞弹：主角
/// </summary>
public class Skill_20000047 : SkillConfigBase_Abs
{
    public const string ID = "20000047";

    public Skill_20000047()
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
        // Five triggers start at time 0; only the collider check and the hit depend on a Notify
        // broadcast. The collider check here passes 0.75 in the slot where the bullets of
        // Skill_20000045 pass 0.
        ssb1.SetTriggers(new SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(i++, ssb1, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlayFxInSelfRotation(i++, ssb1, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Projectile, 0.95f,
                new Vector3(0f, 0f), true, true, Vector3.one, false, false),
            new SkillTrigger_PlayAnimation(i++, ssb1, new SkillTriggerCondition_Time(0f),
                this._dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(i++, ssb1, new SkillTriggerCondition_Time(0f), "EndAttack", true),
            new SkillTrigger_AimTarget(i++, ssb1, new SkillTriggerCondition_Time(0), true, false, 0f, true),
            new SkillTrigger_CheckCollider(i++, ssb1,
                new SkillTriggerCondition_Broadcast(ssb1.Notify),
                SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 999f, 0.75f, false),
            new SkillTrigger_Hit(i++, ssb1,
                new SkillTriggerCondition_Broadcast(ssb1.Notify),
                DamageType.AttackPercent, 1f, 999, this._dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
        });
        // SkillPerf_NextSkill is attached, but no follow-up sub-skill is set or added to the list,
        // so the list holds just this one entry.
        ssb1.SkillPerf = new SkillPerf_NextSkill(ssb1);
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

        // Appoint pointer with values 10 and 100, the same as Skill_20000045 and Skill_20000050.
        PointerDt ptD = new PointerDt(PointerType.Appoint, 10, 100);
        RuneFxData fxData = new RuneFxData("", //释放特效
            "GruntMan_attack1", //子弹
            "", //命中
            0,
            0,
            "attack_1", //动作和音效
            "0|0|0"); //对齐偏移
        // The numeric arguments are 1 and 5; the rest of the call matches the other skills in this
        // group, and IgnoreInitCd is set afterwards.
        _dt = new RuneSkillData(_id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 5, ptD, fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
