/*
 * Builds skill 20000044 as an opening sub-skill and a straight-line projectile, and registers its
 * rune data. The opening sub-skill holds movement and plays the configured animation and cast
 * effect at time 0. It aims once the "Aim" animation event arrives. The projectile sub-skill waits
 * for "StartAttack", then plays its effect, flies in a line at speed 40 for distance 120, and hits
 * what its collider check reports. InitConfig has to run before GetFirstSkillBase because both
 * sub-skills read from _dt.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

/// <summary>
/// 虹光
/// </summary>
public class Skill_20000044 : SkillConfigBase_Abs
{
    public const string ID = "20000044";

    public Skill_20000044()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        // Scale for the projectile effect, plus speed and distance for its line flight.
        float _tarScale = 1f;
        float _tarSpeed = 40;
        float _tarDistance = 120;
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase ssb = new SubSkillBase();
        // Opening sub-skill, with suffix "1". Its target kind comes from the rune data.
        ssb.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        ssb.SetSkillTarget(skillTarget);
        int triggerIdx = 1;
        // Here the aim waits on the "Aim" animation event rather than firing at time 0, so it
        // starts partway through the animation.
        ssb.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_AttackMoveHolding(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), true, true,true),
             new SkillTrigger_PlayAnimation(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),
            new SkillTrigger_EndTriggerForAni(triggerIdx++, ssb, new SkillTriggerCondition_Time(0), "EndAttack",true),
            new SkillTrigger_AimTarget(triggerIdx++, ssb, new SkillTriggerCondition_AnimaFinish(ssb.Ctrl, "Aim"),true, false, 0, true),

            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, ssb,new SkillTriggerCondition_Time(0),_dt.RuneFxData.Cast, 1f, new Vector3(0, 0, 0), true, true, Vector3.one, false)
        });
        ssb.SkillPerf = new SkillPerf_NextSkill(ssb);

        // Projectile sub-skill with suffix "2". It targets enemies whatever target kind the rune
        // data sets.
        SubSkillBase ssb2 = new SubSkillBase();
        ssb2.Init(ctrl, _dt.SkillId, _dt.SkillId + "2");
        ssb2.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        triggerIdx = 1;
        // The effect and the line flight both wait on "StartAttack", so the projectile leaves in
        // sync with that event. The collider check and hit listen on ssb2's own Notify.
        ssb2.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_PlayFx(triggerIdx++,ssb2,new SkillTriggerCondition_AnimaFinish(ssb2.Ctrl, "StartAttack"), _dt.RuneFxData.Projectile,
            "0|0|0",false, 3, _tarScale, 0,true, BodyBips.BodyEffectRoot),
            new SkillTrigger_Fly(triggerIdx++, ssb2,new SkillTriggerCondition_AnimaFinish(ssb2.Ctrl, "StartAttack"),FlyType.Line,
            new FlyAction.FlyParam(_tarSpeed,_tarDistance),0,false,true),
            new SkillTrigger_CheckCollider(triggerIdx++, ssb2,new SkillTriggerCondition_Broadcast(ssb2.Notify),SkillCollider.OnTriggerType.EnterAndStay,new int[] { 12, 19, 20 },SkillTargetEnum.Enemy),
            new SkillTrigger_Hit(triggerIdx++, ssb2, new SkillTriggerCondition_Broadcast(ssb2.Notify), DamageType.AttackPercent, 1, 999, _dt.RuneFxData.Hit, new SkillEffect[0], "", BodyBips.BodySurroundRoot),
            new SkillTrigger_EndTriggerForAni(triggerIdx++, ssb2, new SkillTriggerCondition_Time(0), "EndAttack",false),
        });
        ssb2.SkillPerf = new SkillPerf_NextSkill(ssb2);

        // List order: opening sub-skill, then projectile.
        list.Add(ssb);
        list.Add(ssb2);
        return list;
    }


    /// <summary>
    /// Builds _dt and registers this config under ID. The cast, projectile and hit effect names
    /// used by GetFirstSkillBase are read back from this rune data.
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
        RuneFxData rfd = new RuneFxData("MageMan_attack2_cast", "MageMan_attack2_projectile", "MageMan_attack2_hit", 0, 0, "attack_2", "0|0|0", 0);
        _dt = new RuneSkillData(this._id, buff, FunctionType.Function, DamageType.AttackPercent, 1, 2, ptd, rfd);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(this._id, _dt);
        ParseSkillTxt.Instance.AddConfig(this._id, this);
    }
}
