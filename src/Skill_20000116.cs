/*
 * Overrides the inherited skill config with its own id, data and sub-skills. It yields two
 * sub-skills built by the same helper. Each one holds movement, aims, and half a second later
 * summons one monster whose id is drawn at random from a fixed list of three. InitConfig gives the
 * attacker an immunity buff and registers the data and config under the id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//死灵风暴
public class Skill_20000116 : Skill_20000056
{
    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> firstList = new List<SubSkillBase>();
        // GetSkill is called twice, so the two sub-skills roll their monster ids separately and
        // may match or differ.
        firstList.Add(GetSkill(ctrl));
        firstList.Add(GetSkill(ctrl));
        return firstList;
    }

    SubSkillBase GetSkill(CharacterBaseCtrl ctrl)
    {
        SubSkillBase skillBase = new SubSkillBase();
        skillBase.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero,
                                 "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget, false);
        skillBase.SetSkillTarget(target);
        int[] dets = {1, 44, 48};
        // Range with int bounds excludes the maximum, so index is 0, 1 or 2 and picks 1, 44 or 48
        // with equal odds.
        var index = UnityEngine.Random.Range(0, dets.Length);
        int j = 1;
        skillBase.SetTriggers(new SkillTrigger.SkillTriggerBase[] {
                new SkillTrigger_AttackMoveHolding(j++, skillBase, new SkillTrigger.SkillTriggerCondition_Time(0),true,true,true),
                new SkillTrigger_AimTarget(j++,skillBase,new SkillTrigger.SkillTriggerCondition_Time(0),true,true,0,true),
                new SkillTrigger_SummonMonster(j++, skillBase, new SkillTrigger.SkillTriggerCondition_Time(0.5f),dets[index],1), });
        skillBase.SkillPerf = new SkillPerf_NextSkill(skillBase);
        return skillBase;
    }

    public override void InitConfig()
    {
        _id = "20000116";
        BuffRuneData buffdt = new BuffRuneData();
        // The single effect targets the attacker. Its skill id is the skill id, an underscore and
        // the numeric CantBeSilenced value, with time and interval of -1.
        buffdt.SetFunctionBuff(new SkillEffect[] {
              new SkillEffect() { skillId = _id + "_" + (int)DeBuffIDEnum.CantBeSilenced,
                buffTarget= SkillEffect.BuffTargetType.Atker,effectType=SkillEffectType.ImmuneDeBuff,effectInterval=-1,
              effectTime=-1,buffProbability=100,FxName=string.Empty,SuperpositionMax=1}
        });

        PointerDt pointerDt = new PointerDt(
            PointerType.Appoint, 10, 100);

        RuneFxData FxData = new RuneFxData("",
             "",
             "", 0, 0, "raise_dead", "0|0|0", 0);
        _dt = new RuneSkillData(_id, buffdt, FunctionType.Function, DamageType.AttackPercent,
        1f, 3f, pointerDt, FxData);
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
