/*
 * Defines a damage skill whose cast produces thirteen projectile sub-skills in three waves of
 * three, three and seven. Each wave spawns its effects when the caster's StartAttack1,
 * StartAttack2 or StartAttack3 animation event finishes. After that, on the sub-skill's Notify
 * broadcast, each projectile flies in a line, checks colliders and applies hits. InitConfig builds
 * and registers the data that GetFirstSkillBase reads, so it has to run first.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

public class Skill_20000035 : SkillConfigBase_Abs
{
    /// <summary>
    /// Public so that other configs can name this skill without an instance; Skill_20000036 passes
    /// it to its ghost trigger.
    /// </summary>
    public const string ID = "20000035";

    public Skill_20000035() { }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var result = new List<SubSkillBase>();

        // One counter spans all three loops, so trigger IDs are unique across the whole list. The
        // first wave uses 1-16 (eight on its first sub-skill, four on each of the others), the
        // second uses 17-29 and the third uses 30-58.
        var skillTriggerId = 1;
        for (var i = 0; i < 3; ++i)
        {
            var subSkill = new SubSkillBase();
            // Names combine SkillId, the wave number and the index (SkillId then 1_2 for the third
            // sub-skill of wave one), which keeps all thirteen distinct.
            subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1_" + i);


            // The first argument is Vector3.up scaled by 15 * (i - 1), giving y components of -15,
            // 0 and 15, spread symmetrically around zero.
            var pointTarget = new SkillTarget(Vector3.up * 15 * (i - 1), Vector3.zero,
                "0", (SkillTargetEnum) _dt.RuneFxData.SkillTarget);
            subSkill.SetSkillTarget(pointTarget);
            var skillTriggers = new List<SkillTriggerBase>();


            // Only the wave's first sub-skill holds attack movement, plays the cast animation,
            // aims and plays the sound after FxDelay; the other two add none of these.
            if (i == 0)
            {
                skillTriggers.Add(new SkillTrigger_AttackMoveHolding(skillTriggerId++,
                    subSkill, new SkillTriggerCondition_Time(0), true, true, true));
                skillTriggers.Add(new SkillTrigger_PlaySound(skillTriggerId++, subSkill,
                    new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound));
                skillTriggers.Add(new SkillTrigger_PlayAnimation(skillTriggerId++,subSkill, new SkillTriggerCondition_Time(0),_dt.RuneFxData.Animation));
                skillTriggers.Add(new SkillTrigger_AimTarget(skillTriggerId++,subSkill, new SkillTriggerCondition_Time(0),false));
            }

            // Every sub-skill of this wave waits on the same animation event, so all three effects
            // spawn at the same point of the animation.
            skillTriggers.Add(new SkillTrigger_PlayFx(skillTriggerId++, subSkill,
                new SkillTriggerCondition_AnimaFinish( subSkill.Ctrl , "StartAttack1" ), 
                _dt.RuneFxData.Projectile, _dt.RuneFxData.Position,  fxScale:_dt.RuneFxData.FxScale,
                parent: BodyBips.BodyEffectRoot));
            // 飞行 + 碰撞检测
            skillTriggers.Add(new SkillTrigger_Fly(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance)));
            // 碰撞
            skillTriggers.Add(new SkillTrigger_CheckCollider(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                SkillCollider.OnTriggerType.EnterAndStay,
                new int[] { 12, 19, 20 }, (SkillTargetEnum) _dt.RuneFxData.SkillTarget));
            // Fly, collider check and hit all use the Notify broadcast as their condition, so
            // movement and damage start on the same signal.
            skillTriggers.Add(new SkillTrigger_Hit(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                _dt.DamageType, _dt.Damage,
                _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(),
                _dt.RuneFxData.HitSound, parent: BodyBips.BodySurroundRoot));
            subSkill.SetTriggers(skillTriggers.ToArray());


            subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
            result.Add(subSkill);
        }

        // The second wave repeats the first without the hold, animation and aim triggers. Its
        // single sound, on the first sub-skill, waits for StartAttack2 instead of FxDelay.
        for (var i = 0; i < 3; ++i)
        {
            var subSkill = new SubSkillBase();
            subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "2_" + i);

            var pointTarget = new SkillTarget(Vector3.up * 15 * (i - 1), Vector3.zero,
                "0", (SkillTargetEnum) _dt.RuneFxData.SkillTarget);
            subSkill.SetSkillTarget(pointTarget);
            var skillTriggers = new List<SkillTriggerBase>();

            if (i == 0)
            {
                skillTriggers.Add(new SkillTrigger_PlaySound(skillTriggerId++, subSkill,
                    new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, "StartAttack2"), _dt.RuneFxData.FxSound));
            }

            skillTriggers.Add(new SkillTrigger_PlayFx(skillTriggerId++, subSkill,
                new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, "StartAttack2"),
                _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, fxScale: _dt.RuneFxData.FxScale,
                parent: BodyBips.BodyEffectRoot));
            skillTriggers.Add(new SkillTrigger_Fly(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance)));
            skillTriggers.Add(new SkillTrigger_CheckCollider(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                SkillCollider.OnTriggerType.EnterAndStay,
                new int[] { 12, 19, 20 }, (SkillTargetEnum) _dt.RuneFxData.SkillTarget));
            skillTriggers.Add(new SkillTrigger_Hit(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                _dt.DamageType, _dt.Damage,
                _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(),
                _dt.RuneFxData.HitSound, parent: BodyBips.BodySurroundRoot));
            subSkill.SetTriggers(skillTriggers.ToArray());

            subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
            result.Add(subSkill);
        }

        // The seven sub-skills offset by 15 * (i - 3), so i = 0..6 gives y components of -45, -30,
        // -15, 0, 15, 30 and 45.
        for (var i = 0; i < 7; ++i)
        {
            var subSkill = new SubSkillBase();
            subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "3_" + i);

            var pointTarget = new SkillTarget(Vector3.up * 15 * (i - 3), Vector3.zero,
                "0", (SkillTargetEnum) _dt.RuneFxData.SkillTarget);
            subSkill.SetSkillTarget(pointTarget);
            var skillTriggers = new List<SkillTriggerBase>();

            if (i == 0)
            {
                skillTriggers.Add(new SkillTrigger_PlaySound(skillTriggerId++, subSkill,
                    new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, "StartAttack3"), _dt.RuneFxData.FxSound));
            }

            skillTriggers.Add(new SkillTrigger_PlayFx(skillTriggerId++, subSkill,
                new SkillTriggerCondition_AnimaFinish(subSkill.Ctrl, "StartAttack3"),
                _dt.RuneFxData.Projectile, _dt.RuneFxData.Position, fxScale: _dt.RuneFxData.FxScale,
                parent: BodyBips.BodyEffectRoot));
            skillTriggers.Add(new SkillTrigger_Fly(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance)));
            skillTriggers.Add(new SkillTrigger_CheckCollider(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                SkillCollider.OnTriggerType.EnterAndStay,
                new int[] { 12, 19, 20 }, (SkillTargetEnum) _dt.RuneFxData.SkillTarget));
            skillTriggers.Add(new SkillTrigger_Hit(skillTriggerId++, subSkill,
                new SkillTriggerCondition_Broadcast(subSkill.Notify),
                _dt.DamageType, _dt.Damage,
                _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(),
                _dt.RuneFxData.HitSound, parent: BodyBips.BodySurroundRoot));
            subSkill.SetTriggers(skillTriggers.ToArray());

            subSkill.SkillPerf = new SkillPerf_NextSkill(subSkill);
            result.Add(subSkill);
        }


        return result;
    }

    public override void InitConfig()
    {
        _id = ID;
        var pointerDt = new PointerDt(PointerType.SelfArea, 25, 40);
        var fxData =
            new RuneFxData("", "109063", "109063_3", 0, 0, "Shoot");
        // Set before the effect data is passed into RuneSkillData; every Hit trigger reads it back
        // as RuneFxData.HitCount.
        fxData.HitCount = 999;
        this._dt = new RuneSkillData(this._id, null, FunctionType.Damage, DamageType.AttackPercent,
            3, 6, pointerDt, fxData);
        this._dt.IgnoreInitCd = true;

        // The data and this config object are both registered under the same ID.
        ParseSkillTxt.Instance.RuneSkillDic.Add(this._id, this._dt);
        ParseSkillTxt.Instance.AddConfig(this._id, this);
    }
}
