/*
 * Configures a damage skill made of three sub-skills with start parameters 0, 0.3 and 0.6. Each
 * plays a cast effect and a projectile effect through the search-based trigger. On its Notify
 * broadcast it checks colliders and hits targets with the skill's damage plus a stun buff. Only
 * the first sub-skill plays the sound. InitConfig must run before GetFirstSkillBase, which reads
 * _dt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//骨墙
public class Skill_20000117 : SkillTrigger.SkillConfigBase_Abs
{

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> firstList = new List<SubSkillBase>();
        // j is declared outside the loop, so trigger ids keep rising across all three sub-skills
        // rather than restarting.
        int j = 1;
        for (int i = 0; i < 3; i++)
        {
            SubSkillBase skillBase = new SubSkillBase();
            skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + i);
            SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero,
                       "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
            skillBase.SetSkillTarget(target);
            List<SkillTrigger.SkillTriggerBase> triggers = new List<SkillTrigger.SkillTriggerBase>();
            if (i == 0)
            {
                // The sound is added only when i is 0. It takes j++ (1) while later triggers use
                // ++j, so ids are 1 and 3 to 6 for i = 0, then 7 to 10 and 11 to 14.
                triggers.Add(new SkillTrigger_PlaySound(j++, skillBase, new SkillTrigger.SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay),
                     _dt.RuneFxData.FxSound));
            }

            triggers.Add(new SkillTrigger_PlayCastFx(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(0),
                                                     _dt.RuneFxData.Cast, Vector3.up, false, 1, true, true));
            triggers.Add(new SkillTrigger_PlayFxBySearchType(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Time(0),
                                      _dt.RuneFxData.Projectile, "0|1|0", false, 0.6f, _dt.RuneFxData.FxScale, 0, false, true));
            triggers.Add(new SkillTrigger_CheckCollider(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
               SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999));
            triggers.Add(new SkillTrigger.SkillTrigger_Hit(++j, skillBase, new SkillTrigger.SkillTriggerCondition_Broadcast(skillBase.Notify),
                _dt.DamageType, _dt.Damage,
                _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, _dt.BuffList.ToArray(),_dt.RuneFxData.HitSound));
            skillBase.SetTriggers(triggers.ToArray());
            skillBase.SkillPerf = new SkillPerfBase(skillBase);
            // Start parameters grow by 0.3 per sub-skill: 0, 0.3 and 0.6 for i = 0, 1, 2.
            skillBase.SetStartParam(i * 0.3f);
            firstList.Add(skillBase);
        }
        return firstList;
    }

    public override void InitConfig()
    {
        _id = "20000117";
        PointerDt pointerDt = new PointerDt(
           PointerType.Fly, 100, 60);

        BuffRuneData buffdt = new BuffRuneData();
        // The damage buff stuns the struck target for 1.5 with probability 100 and
        // SuperpositionMax 1.
        buffdt.SetDamageBuff(new SkillEffect[] {
              new SkillEffect() { buffTarget= SkillEffect.BuffTargetType.Beattacker,effectType=SkillEffectType.Stun,effectTime=1.5f,FxName = "109041",effectInterval=-1,buffProbability=100,
                  damageType = DamageType.Fixed,SuperpositionMax=1}
        });

        RuneFxData FxData = new RuneFxData("",
      "SB1_001",
      "BlueHit_001", 0, 0, "Skill3", "0|0|0", 0);
        // HitCount is raised to 999 after construction, and every hit trigger in the loop passes
        // it on.
        FxData.HitCount = 999;
        _dt = new RuneSkillData(_id, buffdt, FunctionType.Damage, DamageType.AttackPercent,
        5f, 5, pointerDt, FxData);
        // Random search type is set on the data after construction, alongside the search-based
        // projectile trigger used above.
        _dt.SearchType = RuneSkillData.SearchEnemyType.Random;
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
