/*
 * Builds four projectile sub-skills, each with its own area follow-up. GetFirstSkillBase loops
 * four times. Each sub-skill gets a start parameter of i * 0.3, a random aim offset, and a fly
 * trigger driven by its Notify broadcast. Only sub-skills 0 and 1 differ in their trigger lists.
 * Each projectile's SkillPerfSpecial_NextSkillEnd receives a fresh array from GetNextSkill. That
 * array's single sub-skill plays an effect, checks colliders, hits, and has an EndTriggerForTime
 * of 0.3. InitConfig assigns _dt, which both builders read, and registers it.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;

public class Skill_20000082 : SkillConfigBase_Abs
{
    public const string ID = "20000082";
    public Skill_20000082()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        // Declared outside the loop, so trigger ids keep growing across all four sub-skills
        // instead of restarting for each.
        int index = 1;
        for (int i = 0; i < 4; i++)//因为有实例化触发，所以整个流程有可能会发生4次，在实例化创建时候判断
        {
            SubSkillBase skill1 = new SubSkillBase();
            // Sub id is SkillId followed by the loop digit, so the four sub-skills end in 0, 1, 2
            // and 3.
            skill1.Init(ctrl, _dt.SkillId, _dt.SkillId + i);

            SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
            skill1.SetSkillTarget(skillTarget);
            List<SkillTriggerBase> triggers = new List<SkillTriggerBase>();
            triggers.Add(new SkillTrigger_PlaySound(index++, skill1, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.FxSound, 1, MgrMusic.SoundType.Sound3D));
            triggers.Add(new SkillTrigger_PlayAnimation(index += 1, skill1, new SkillTriggerCondition_Time(_dt.RuneFxData.FxDelay), _dt.RuneFxData.Animation));
            // Sub-skill 0 passes false as the last AttackMoveHolding flag; sub-skills 1 to 3 pass
            // true.
            if (i == 0)
            {
                triggers.Add(new SkillTrigger_AttackMoveHolding(index++, skill1, new SkillTriggerCondition_Time(0), true, true, false));
            }
            else
            {
                triggers.Add(new SkillTrigger_AttackMoveHolding(index++, skill1, new SkillTriggerCondition_Time(0), true, true, true));
            }
            // RandomTool.Range is called once per iteration, so each of the four sub-skills draws
            // its own offset between -20 and 20.
            triggers.Add(new SkillTrigger_AimTarget(index += 1, skill1, new SkillTriggerCondition_Time(0), true, false, RandomTool.Range(-20, 20), true));
            // The projectile effect waits for the caster's StartAttack animation to finish rather
            // than a timer.
            triggers.Add(new SkillTrigger_PlayFx(index += 1, skill1, new SkillTriggerCondition_AnimaFinish(skill1.Ctrl, "StartAttack"), _dt.RuneFxData.Projectile, "0|0|0", false, 0, _dt.RuneFxData.FxScale, 0, false, BodyBips.BodyEffectRoot));
            triggers.Add(new SkillTrigger_Fly(index += 1, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify), FlyType.Line, new FlyAction.FlyParam(_dt.Speed, _dt.Distance), 0f, true, false));
            // Only sub-skill 1 adds EndAttack handling. One trigger ends on that animation, and a
            // second AttackMoveHolding, with its first two flags false, runs once EndAttack
            // finishes.
            if (i == 1)
            {
                triggers.Add(new SkillTrigger_EndTriggerForAni(index += 1, skill1, new SkillTriggerCondition_Time(0), "EndAttack", false));
                triggers.Add(new SkillTrigger_AttackMoveHolding(index += 1, skill1, new SkillTriggerCondition_AnimaFinish(skill1.Ctrl, "EndAttack"), false, false, true));
            }
            //区域到屏幕判断
            triggers.Add(new SkillTrigger_CheckSreen(index += 1, skill1, new SkillTriggerCondition_Time(0), 0.2f, _dt.Speed));
            // Collider and hit use the same Notify broadcast condition as the fly trigger.
            triggers.Add(new SkillTrigger_CheckCollider(index += 1, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify), SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20, 15, 16 }, (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999, 0f, false));
            triggers.Add(new SkillTrigger_Hit(index += 1, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify), _dt.DamageType, _dt.Damage,
                                      _dt.RuneFxData.HitCount, _dt.RuneFxData.Hit, new SkillEffect[0], _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));

            skill1.SetTriggers(triggers.ToArray());
            skill1.SkillPerf = new SkillPerfSpecial_NextSkillEnd(skill1);
            // Staggers the four sub-skills with start values 0, 0.3, 0.6 and 0.9.
            skill1.SetStartParam(i * 0.3f);
            // GetNextSkill is called per sub-skill, so each projectile owns a separate follow-up
            // instance rather than sharing one.
            skill1.SkillPerf.SetNextSkill(GetNextSkill(skill1, ctrl));
            list.Add(skill1);
        }
        return list;
    }

    /// <summary>
    /// Returns a one-element array; the parent argument is not read.
    /// </summary>
    public SubSkillBase[] GetNextSkill(SubSkillBase parent, CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase skill1 = new SubSkillBase();
        // Every follow-up gets the same sub id, SkillId plus "_2", whichever projectile it belongs
        // to.
        skill1.Init(ctrl, _dt.SkillId, _dt.SkillId + "_2");
        SkillTarget skillTarget = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skill1.SetSkillTarget(skillTarget);
        List<SkillTriggerBase> triggers = new List<SkillTriggerBase>();
        // Starts at 0 and uses index += 1, so the four triggers get ids 1 to 4.
        int index = 0;
        triggers.Add(new SkillTrigger_EndTriggerForTime(index += 1, skill1, new SkillTriggerCondition_Time(0), 0.3f, false));

        triggers.Add(new SkillTrigger_PlayFx(index += 1, skill1, new SkillTriggerCondition_Time(0), "109026_3", "0|0|0", false, 5, _dt.RuneFxData.FxScale, 0, false, BodyBips.BodyEffectRoot));

        // This array adds 10 to the 12, 19, 20, 15 and 16 used by the projectile's own collider.
        triggers.Add(new SkillTrigger_CheckCollider(index += 1, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify),
                           SkillCollider.OnTriggerType.EnterAndStay, new int[] { 12, 19, 20, 10, 15, 16 },
                           (SkillTargetEnum)_dt.RuneFxData.SkillTarget, 999, 0.5f, false));
        triggers.Add(new SkillTrigger_Hit(index += 1, skill1, new SkillTriggerCondition_Broadcast(skill1.Notify), _dt.DamageType, _dt.Damage,
                                  999, _dt.RuneFxData.Hit, new SkillEffect[0], _dt.RuneFxData.HitSound, BodyBips.BodySurroundRoot));
        skill1.SetTriggers(triggers.ToArray());
        skill1.SkillPerf = new SkillPerfBase(skill1);
        list.Add(skill1);
        return list.ToArray();
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffRuneData = new BuffRuneData();
        PointerDt pointerDt = new PointerDt(PointerType.Fly, 20f, 30f);//指针数据
        RuneFxData runeFxData = new RuneFxData("", "109026_3_projectile", "", 0, 0, "Skill2", "0|0|0");//特效数据
        // HitCount 1 is what each projectile's Hit trigger reads from RuneFxData.
        runeFxData.HitCount = 1;
        _dt = new RuneSkillData(_id, buffRuneData, FunctionType.Damage, DamageType.AttackPercent, 1, 8, pointerDt, runeFxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
