/*
 * Configures a blink attack with randomized placement and timing. GetFirstSkillBase rolls a
 * direction and a delay once per call, so each sub-skill it builds gets its own values. ActiveSelf
 * triggers move the caster to the invincible layer before a FlashToPosition step and back to the
 * monster layer after the delay. Aiming, animation and the effect are scheduled from that delay.
 * After the StartAttack animation finishes, colliders on the monster, enemy and boss layers are
 * checked. The Hit trigger applies damage and _dt.BuffList on the sub-skill's Notify broadcast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000077: SkillConfigBase_Abs
{
    public const string ID = "20000077";
    public Skill_20000077()
    {

    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var skillBases = new List<SubSkillBase>();

        SubSkillBase subSkill = new SubSkillBase();
        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        subSkill.SetSkillTarget(skillTarget);
        // Random is qualified because System and UnityEngine both define it. The integer overload
        // excludes its upper bound, so the yaw is 0 to 359 degrees. The rotated forward vector
        // times 4 lies on a circle of radius 4 in the horizontal plane; for example, a yaw of 90
        // gives about (4, 0, 0).
        var fromPosition = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0) * Vector3.forward * 4f;
        // An integer roll of 4 to 11, scaled by 0.1, gives a delay of 0.4 to 1.1. For example, a
        // roll of 7 puts reactivation and aiming at 0.7, and animation and effect at 0.8.
        var delay = UnityEngine.Random.Range(4, 12) * .1f;
        var triCount = 1;
        subSkill.SetTriggers(new SkillTriggerBase[] {
            new SkillTrigger_AttackMoveHolding(triCount++, subSkill, new SkillTriggerCondition_Time(0), true, true, true),
            new SkillTrigger_PlaySound(triCount++, subSkill, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound),
            new SkillTrigger_PlayCastFx(triCount++, subSkill, new SkillTriggerCondition_Time(0), "109031_Hit2", Vector3.zero),
            new SkillTrigger_ActiveSelf(triCount++, subSkill, new SkillTriggerCondition_Time(0), false, (int)LayerEnum.InvincibleLayer, true),
            new SkillTrigger_FlashToPosition(triCount++, subSkill, new SkillTriggerCondition_Time(0.1f), false, true, fromPosition),
            new SkillTrigger_ActiveSelf(triCount++, subSkill, new SkillTriggerCondition_Time(delay), true, (int)LayerEnum.MonsterLayer, true),
            new SkillTrigger_AimTarget(triCount++, subSkill, new SkillTriggerCondition_Time(delay), true, false),
            new SkillTrigger_PlayAnimation(triCount++, subSkill, new SkillTriggerCondition_Time(delay + 0.1f), _dt.RuneFxData.Animation),
            new SkillTrigger_PlayFx(triCount++, subSkill, new SkillTriggerCondition_Time(delay + 0.1f), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, false, 0.8f, _dt.RuneFxData.FxScale),
            new SkillTrigger_CheckCollider(triCount++, subSkill, new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, AnimaKey.StartAttack), SkillCollider.OnTriggerType.EnterAndStay, new int[] { (int)LayerEnum.MonsterLayer,(int)LayerEnum.EnemyLayer,(int)LayerEnum.BossLayer}, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999),
            new SkillTrigger_EndTriggerForAni(triCount++, subSkill, new SkillTriggerCondition_Time(0), AnimaKey.EndAttack),
            new SkillTrigger_Hit(triCount++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound),
        });
        subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
        skillBases.Add(subSkill);
        return skillBases;
    }

    //初始化
    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();

        PointerDt pointerDt = new PointerDt(PointerType.SelfArea, 8f, 30f);
        // These fx settings are read by the PlayFx, PlayAnimation and Hit triggers through
        // _dt.RuneFxData.
        RuneFxData fxData = new RuneFxData("", "109059_3", "", 0f, 0, "Skill1", "0|0|0", 0, 3f);
        fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1, 4, pointerDt, fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
