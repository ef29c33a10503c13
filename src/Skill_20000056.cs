using UnityEngine;
using System.Collections.Generic;
using SkillTrigger;

public class Skill_20000056 : SkillTrigger.SkillConfigBase_Abs
{
    public const string ID = "20000056";
    public Skill_20000056()
    {
    }

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> skillList = new List<SubSkillBase>();

        SubSkillBase SummonSkill = new SubSkillBase();
        // The single sub-skill's id is the skill id followed by "1".
        SummonSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        var target = new SkillTarget(Vector3.zero, Vector3.zero, "0", (SkillTargetEnum)_dt.RuneFxData.SkillTarget);
        SummonSkill.SetSkillTarget(target);
        int[] monsterBaseIds = { 1, 44, 48 };
        // Random.Range(0, 3) returns 0, 1 or 2, so each of the three ids can be chosen. The pick
        // is made once for each call of GetFirstSkillBase.
        var monsterBaseId = monsterBaseIds[Random.Range(0, monsterBaseIds.Length)];
        int idx = 1;
        SummonSkill.SetTriggers(new SkillTrigger.SkillTriggerBase[]
        {
            new SkillTrigger_AttackMoveHolding(idx++,SummonSkill,new SkillTrigger.SkillTriggerCondition_Time(0f),true,true,true),
            new SkillTrigger_AimTarget(idx++,SummonSkill,new SkillTriggerCondition_Time(),true,true),
            new SkillTrigger_SummonMonster(idx++,SummonSkill,new SkillTriggerCondition_Time(0.5f), monsterBaseId, 1f),
        });
        SummonSkill.SkillPerf = new SkillPerf_NextSkill(SummonSkill);
        skillList.Add(SummonSkill);

        return skillList;
    }

    public override void InitConfig()
    {
        _id = ID;
        BuffRuneData buffData = new BuffRuneData();
        // The buff id joins the skill id, an underscore and the integer value of CantBeSilenced,
        // and the buff targets the attacker.
        buffData.SetFunctionBuff(new SkillEffect[]{
            new SkillEffect(){skillId = _id+"_"+(int)DeBuffIDEnum.CantBeSilenced,buffTarget=SkillEffect.BuffTargetType.Atker,effectType = SkillEffectType.ImmuneDeBuff,effectInterval=-1f,effectTime=-1f,buffProbability=100f,FxName=string.Empty,SuperpositionMax=1}
        });
        PointerDt pointDt = new PointerDt(PointerType.Appoint, 10f, 100f);
        RuneFxData fx = new RuneFxData("", "", "", 0f, 0f, "raise_dead", "0|0|0", 0);
        _dt = new RuneSkillData(_id, buffData, FunctionType.Function, DamageType.AttackPercent, 1f, 3f, pointDt, fx);
        SkillTrigger.ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        SkillTrigger.ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
