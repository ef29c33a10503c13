/*
 * Defines three skill configurations. Each one registers its data and builds a single sub-skill
 * driven by triggers. InitConfig fills _id and _dt with pointer, effect and damage settings, then
 * hands both the data and the config object to the ParseSkillTxt singleton. It must run before
 * GetFirstSkillBase, which reads _dt on nearly every line. GetFirstSkillBase creates one
 * SubSkillBase and aims it with a SkillTarget. It attaches an ordered trigger array whose
 * conditions are elapsed time, named animation points or the sub-skill's Notify broadcast, and
 * sets SkillPerf_NextSkill before returning it in a one-element list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Area skill around the caster. Its collider check uses EnterAndStay and InitConfig raises
/// HitCount to 999, so targets that stay inside keep being checked.
/// </summary>
public class Skill_20000021 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000021";

    public Skill_20000021()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase subSkillBase = new SubSkillBase();
        // The sub-skill id is the skill id with "1" appended as a string, so a SkillId of
        // "20000021" gives "200000211", not a numeric sum.
        subSkillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        // Both positions start at Vector3.zero. The target kind is the numeric
        // RuneFxData.SkillTarget cast to the enum, and the collider check below casts the same
        // field, so aiming and hit filtering agree.
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        subSkillBase.SetSkillTarget(skillTarget);
        // The trigger indices are taken from triggerIdx in array order, starting at 1.
        int triggerIdx = 1;

        //播放攻击动效后保持原地不动
        subSkillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), true, true, true),
            new SkillTrigger_PlaySound(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1f, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_PlayAnimation(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), _dt.RuneFxData.Animation),
            new SkillTrigger_AimTarget(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), true, false, 0f, true),
            new SkillTrigger_PlayFx(++triggerIdx, subSkillBase, new SkillTrigger.SkillTriggerCondition_AnimaFinish(subSkillBase.Ctrl, "StartAttack"), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, true, 3f, _dt.RuneFxData.FxScale, 0f, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_AttackMoveHolding(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_AnimaFinish(subSkillBase.Ctrl, "StartAttack"), false, true, true),
            new SkillTrigger_CheckCollider(++triggerIdx, subSkillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(subSkillBase.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[]
            {
                12,
                19,
                20
			}, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999f, 0f, false),
            new SkillTrigger.SkillTrigger_Hit(++triggerIdx, subSkillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(subSkillBase.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot)
        });
        // The performance object is set only after the triggers, and the returned list always
        // holds exactly this one sub-skill.
        subSkillBase.SkillPerf = new SkillPerf_NextSkill(subSkillBase);
        list.Add(subSkillBase);
        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        // SelfArea pointer with 2f and 15f; Skill_20000023 uses the same type with 50f in place of
        // 15f.
        PointerDt pointerDt = new PointerDt(PointerType.SelfArea, 2f, 15f);
        RuneFxData runeFxData = new RuneFxData("", "Orc_skill02", "", 0f, 0f, "Skill2_Start", "0|0|0");
        // Set after construction, so it overrides whatever HitCount the RuneFxData constructor
        // left.
        runeFxData.HitCount = 999;
        // GetFirstSkillBase reads Damage, DamageType, BuffList and RuneFxData from this object, so
        // a null _dt there means InitConfig has not run.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1f, 10f, pointerDt, runeFxData);
        // The data and this config are registered under the same _id, so one id finds both the
        // skill data and the object that builds its sub-skills.
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}

/// <summary>
/// Projectile skill. A reflecting Fly action is paired with an Enter-only collider check, and
/// HitCount is left at the RuneFxData default.
/// </summary>
public class Skill_20000022 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000022";

    public Skill_20000022()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase subSkillBase = new SubSkillBase();
        subSkillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        subSkillBase.SetSkillTarget(skillTarget);
        // Every trigger below takes triggerIdx++, so the ten triggers get indices 1 through 10 in
        // array order.
        int triggerIdx = 1;

        // Time-zero triggers start the move holding, aim and animation. The effect and
        // EndTriggerForTime wait for the StartAttack point. Movement is released at EndAttack,
        // where the holding trigger gets false for its first two flags. Fly, collider check and
        // hit all wait on the same Notify broadcast.
        subSkillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), true, true, true),
            new SkillTrigger_AimTarget(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), true, false, 0f, true),
            new SkillTrigger_PlaySound(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1f, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_PlayAnimation(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), _dt.RuneFxData.Animation),
            new SkillTrigger_PlayFx(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_AnimaFinish(subSkillBase.Ctrl, "StartAttack"), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, false, 0f, _dt.RuneFxData.FxScale, 0f, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_EndTriggerForTime(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_AnimaFinish(subSkillBase.Ctrl, "StartAttack"), 0.3f, false, ""),
            new SkillTrigger_AttackMoveHolding(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_AnimaFinish(subSkillBase.Ctrl, "EndAttack"), false, false, true),
            new SkillTrigger_Fly(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(subSkillBase.Notify), FlyType.Reflect, new FlyAction.FlyParam_Reflect(_dt.Speed, _dt.Distance, 3, -1f), 0f, true, false),
            new SkillTrigger_CheckCollider(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(subSkillBase.Notify), SkillCollider.OnTriggerType.Enter, new int[]
            {
                12,
                19,
                20
			}, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999f, 0f, false),
            new SkillTrigger.SkillTrigger_Hit(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(subSkillBase.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot)
        });
        // As in the other skills, the sub-skill ends in SkillPerf_NextSkill and is returned as the
        // only list element.
        subSkillBase.SkillPerf = new SkillPerf_NextSkill(subSkillBase);
        list.Add(subSkillBase);
        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        // Uses the Fly pointer type, matching the FlyType.Reflect action in GetFirstSkillBase.
        PointerDt pointerDt = new PointerDt(PointerType.Fly, 20f, 30f);
        // Unlike the other two skills, this RuneFxData gets a non-empty third string.
        RuneFxData runeFxData = new RuneFxData("", "EvilMage_Skill3", "EvilMage_Skill3_hit", 0f, 0f, "Skill1", "0|0|0");
        // HitCount is not overridden here, unlike Skill_20000021 and Skill_20000023.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1f, 4f, pointerDt, runeFxData);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}

/// <summary>
/// Teleport-style area skill. The caster is switched off, moved and switched back on before the
/// attack animation plays and hits start.
/// </summary>
public class Skill_20000023 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000023";


    public Skill_20000023()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase subSkillBase = new SubSkillBase();
        // Same id scheme as the other skills: "1" is appended to SkillId as a string.
        subSkillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        subSkillBase.SetSkillTarget(skillTarget);
        int triggerIdx = 1;
        // The timed triggers form a sequence: show effect at 0, ActiveSelf(false) at 0.5,
        // FlashToPosition at 0.6, ring and second show effect at 0.7, then ActiveSelf(true) and
        // the attack animation together at 1.1. The effect, collider check and hit then follow the
        // StartAttack point and Notify broadcast. Moving any of these times changes whether the
        // flash happens while the caster is inactive.
        subSkillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), true, true, true),
            new SkillTrigger_AimTarget(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), true, false, 0f, true),
            new SkillTrigger_PlaySound(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1f, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0f), "EvilMage_show1", 1.5f, Vector3.zero, true, false, Vector3.one, false),
            new SkillTrigger_ActiveSelf(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0.5f), false, 12, true),
            new SkillTrigger_FlashToPosition(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0.6f), false, true, Vector3.zero),
            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0.7f), "EvilMage_ring", 1.5f, Vector3.zero, true, true, Vector3.one, false),
            new SkillTrigger_PlayFxAtAtkPos(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(0.7f), "EvilMage_show2", 1.5f, Vector3.zero, true, true, Vector3.one, false),
            new SkillTrigger_ActiveSelf(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(1.1f), true, 12, true),
            new SkillTrigger_PlayAnimation(triggerIdx++, subSkillBase, new SkillTrigger.SkillTriggerCondition_Time(1.1f), _dt.RuneFxData.Animation),
            new SkillTrigger_PlayFx(++triggerIdx, subSkillBase, new SkillTrigger.SkillTriggerCondition_AnimaFinish(subSkillBase.Ctrl, "StartAttack"), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, true, 0.6f, _dt.RuneFxData.FxScale, 0f, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_CheckCollider(++triggerIdx, subSkillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(subSkillBase.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[]
            {
                12,
                19,
                20
            }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999f, 0f, false),
            new SkillTrigger.SkillTrigger_Hit(++triggerIdx, subSkillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(subSkillBase.Notify), _dt.DamageType, _dt.Damage, _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot)
        });
        // The performance is assigned last, after the full trigger array is in place.
        subSkillBase.SkillPerf = new SkillPerf_NextSkill(subSkillBase);
        list.Add(subSkillBase);
        return list;
    }

    public override void InitConfig()
    {
        _id = ID;
        // SelfArea pointer like Skill_20000021, but with 50f as its third value instead of 15f.
        PointerDt pointerDt = new PointerDt(PointerType.SelfArea, 2f, 50f);
        RuneFxData runeFxData = new RuneFxData("", "EvilMage_Skill2", "", 0f, 0f, "Skill2", "0|0|0");
        // Overrides the constructor's HitCount, pairing with the EnterAndStay collider check so
        // repeated contacts can keep hitting.
        runeFxData.HitCount = 999;
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1f, 8f, pointerDt, runeFxData);
        // Registration comes after _dt is built, because the dictionary stores that reference.
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
