/*
 * AI condition parsed from "max|skillId". It passes while the matching summon skill has fewer than
 * max current summons.
 */
using UnityEngine;
using AI;

public class ConditionSummonNumLimit : ConditionBase
{
    private int maxNum;
    private string tarSkillID;
    public ConditionSummonNumLimit(string param)
        : base(param)
    {
        int[] values = ValueParseTool.ToInts(param, '|');
        // With fewer than two values the fields keep their defaults, maxNum 0 and tarSkillID null.
        if (values.Length < 2)
        {
            Debug.LogError("ai初始化失败：ConditionSummonNumLimit");
            return;
        }

        maxNum = values[0];
        tarSkillID = values[1].ToString();
    }

    public override bool CheckCondition(CharacterBaseCtrl ctrl)
    {
        for (int i = 0; i < ctrl.SkillComponent.ActiveSkills.Count; i++)
        {
            if (ctrl.SkillComponent.ActiveSkills[i].RuneSkillData.SkillId == tarSkillID)
            {
                // The first matching id decides the result. A skill whose SkillMain is still null
                // counts as under the limit, and no match at all returns false.
                if (ctrl.SkillComponent.ActiveSkills[i].SkillMain == null)
                {
                    return true;
                }
                else
                {
                    return ((SkillMain_Summon)ctrl.SkillComponent.ActiveSkills[i].SkillMain).nowSummonCount < maxNum;
                }
            }
        }

        return false;
    }
}
