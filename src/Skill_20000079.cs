/*
 * Configures a single sub-skill that runs mostly on broadcasts rather than fixed times. An
 * AttackAround trigger starts at time 0. Aiming and the animation wait for a PlayAnim message on
 * the sub-skill's Notify. The effect spawns, and an EndTriggerForTime step is scheduled, once the
 * StartAttack animation finishes. A collider check on Enter over the monster, enemy and boss
 * layers and the Hit trigger with _dt.BuffList respond to Notify broadcasts.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000079: SkillConfigBase_Abs
{
    public const string ID = "20000079";
    public Skill_20000079()
    {

    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var skillBases = new List<SubSkillBase>();

        SubSkillBase subSkill = new SubSkillBase();
        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        subSkill.SetSkillTarget(skillTarget);
        // Triggers use post-increment throughout, which numbers them 1 to 7.
        var triCount = 1;
        var initTri = new List<SkillTriggerBase>();
        initTri.Add(new SkillTrigger_AttackAround(triCount++, subSkill, new SkillTriggerCondition_Time(0)));
        // BroadCondition filters Notify for the PlayAnim message, while the Broadcast conditions
        // below have no message filter.
        initTri.Add(new SkillTrigger_AimTarget(triCount++, subSkill, new SkillTriggerCondition_BroadCondition(subSkill.Notify, SubSkillConfig.BroadMsg.PlayAnim), true, false));
        initTri.Add(new SkillTrigger_PlayAnimation(triCount++, subSkill, new SkillTriggerCondition_BroadCondition(subSkill.Notify, SubSkillConfig.BroadMsg.PlayAnim), _dt.RuneFxData.Animation));
        // The AnimaFinish conditions here take the ctrl argument directly, rather than
        // subSkill.Ctrl as the sibling configs do.
        initTri.Add(new SkillTrigger_PlayFx(triCount++, subSkill, new SkillTriggerCondition_AnimaFinish(ctrl, AnimaKey.StartAttack), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, true, 1, _dt.RuneFxData.FxScale,0,true,BodyBips.None));
        initTri.Add(new SkillTrigger_CheckCollider(triCount++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), SkillCollider.OnTriggerType.Enter, new int[] { (int)LayerEnum.MonsterLayer,(int)LayerEnum.EnemyLayer,(int)LayerEnum.BossLayer}, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 1f));
        initTri.Add(new SkillTrigger_Hit(triCount++, subSkill, new SkillTriggerCondition_Broadcast(subSkill.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound));
        initTri.Add(new SkillTrigger_EndTriggerForTime(triCount++, subSkill, new SkillTriggerCondition_AnimaFinish(ctrl, AnimaKey.StartAttack), 1f, false, "Run"));
        subSkill.SetTriggers(initTri.ToArray());
        subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
        skillBases.Add(subSkill);
        return skillBases;
    }

    //初始化
    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();
        PointerDt pointerDt = new PointerDt(PointerType.Fly, 20f, 40);
        RuneFxData fxData = new RuneFxData("", "109060", "", 0f, 0, "Skill1Cast", "0|0|0", 0, 1f);
        fxData.HitCount = 999;
        // Registration happens only after _dt is complete, because GetFirstSkillBase reads all its
        // values from _dt.
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1, 6, pointerDt, fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
