/*
 * Registers a function skill with empty buff and effect data; its cast yields a single sub-skill
 * whose only job is to create a ghost tied to skill 20000035.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

public class Skill_20000036 : SkillConfigBase_Abs
{
    public override void InitConfig()
    {
        _id = "20000036";
        var buffDt = new BuffRuneData();
        var pointerDt = new PointerDt(PointerType.Appoint, 0, 100f);

        var fxData = new RuneFxData("", "", "", 0, 0,"");
        _dt = new RuneSkillData(_id, buffDt, FunctionType.Function, DamageType.AttackPercent, 0, 5, pointerDt,
            fxData);
        this._dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);
        ParseSkillTxt.Instance.AddConfig(_id, this);
    }

    #region 幻影武士

    public override List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl)
    {
        var result = new List<SubSkillBase>();
        var subSkill = new SubSkillBase();
        // The target type comes from RuneFxData, which InitConfig built with all-empty arguments.
        var pointTarget = new SkillTarget(Vector3.zero, Vector3.zero,
            "0", (SkillTargetEnum) _dt.RuneFxData.SkillTarget);
        subSkill.SetSkillTarget(pointTarget);

        subSkill.Init(ctrl, _dt.SkillId, _dt.SkillId + "1");
        result.Add(subSkill);

        var skillTriggerId = 1;
        // Fires on a default time condition and passes Skill_20000035.ID, so the ghost refers to
        // that skill by ID; 1, the effect name and 3f go to SkillTrigger_CreateGhost unchanged.
        subSkill.SetTriggers(new SkillTrigger_CreateGhost(skillTriggerId++, subSkill,
            new SkillTriggerCondition_Time(),
            1, Skill_20000035.ID, "", "109031_Hit2", 3f));

        return result;
    }

    #endregion
}
