/*
 * Builds one reflecting projectile sub-skill. After aim, sound and animation, it waits for the
 * caster's StartAttack animation, then plays the projectile effect and starts a 0.3 end timer.
 * When EndAttack finishes, it changes the movement hold. It flies on a reflect path whose extra
 * parameter is 6, and its collider reports on entry only, which drives the hit. InitConfig sets
 * _id from a literal string and registers the data and config.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

/// <summary>
/// Derives from Skill_20000022 rather than SkillConfigBase_Abs, and overrides both of the methods
/// the other configs implement.
/// </summary>
public class Skill_20000087 : Skill_20000022
{
    public Skill_20000087()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();

        SubSkillBase skill1 = new SubSkillBase();
        skill1.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skill1.SetSkillTarget(skillTarget);
        int index = 1;
        // Every trigger takes index++, so ids run 1 to 10 in list order.
        skill1.SetTriggers(
            new SkillTrigger_AttackMoveHolding(index++, skill1, new SkillTriggerCondition_Time(0), true, true, true),
        new SkillTrigger_AimTarget(index++, skill1, new SkillTriggerCondition_Time(0), true, false, 0, true),
         new SkillTrigger_PlaySound(index++, skill1, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D),
            new SkillTrigger_PlayAnimation(index++, skill1, new SkillTriggerCondition_Time(0), _dt.RuneFxData.Animation),

            new SkillTrigger_PlayFx(index++, skill1, new SkillTriggerCondition_AnimaFinish(skill1.Ctrl, "StartAttack"), _dt.RuneFxData.Projectile, _dt.RuneFxData.Position,false, 0, _dt.RuneFxData.FxScale, 0, true, BodyBips.BodyEffectRoot),
            new SkillTrigger_EndTriggerForTime(index++, skill1, new SkillTriggerCondition_AnimaFinish(skill1.Ctrl, "StartAttack"), 0.3f, false),
               new SkillTrigger_AttackMoveHolding(index++, skill1, new SkillTriggerCondition_AnimaFinish(skill1.Ctrl, "EndAttack"), false, false, true),
              new SkillTrigger_Fly(index++, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify), FlyType.Reflect, new FlyAction.FlyParam_Reflect(_dt.Speed, _dt.Distance,6), 0f, true, false),
            new SkillTrigger_CheckCollider(index++, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify),
                               SkillCollider.OnTriggerType.Enter, new int[] { 12, 19, 20 },
                 (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999, 0, false),
            new SkillTrigger_Hit(index++, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify),
                                      _dt.DamageType, _dt.Damage,
                                      _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit,_dt.BuffList.ToArray(), _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot)
            );
        skill1.SkillPerf = new SkillPerf_NextSkill(skill1);
        list.Add(skill1);

        return list;
    }

    public override void InitConfig()
    {
        // A literal id, since this class declares no ID constant of its own.
        _id = "20000087";
        PointerDt pointerDt = new PointerDt(PointerType.Fly, 20f, 30f);//指针数据
        // The third effect argument is filled here, while most of the other configs leave it
        // empty.
        RuneFxData runeFxData = new RuneFxData("", "EvilMage_skill3_a", "EvilMage_Skill3_hit", 0f, 0f, "Skill1", "0|0|0");//特效数据
        // HitCount is not set, so the Hit trigger gets whatever value RuneFxData holds by itself.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1, 4, pointerDt, runeFxData);
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
