/*
 * AI condition that holds only when every skill in the running list is passive. An empty list also
 * passes.
 */
using UnityEngine;
using AI;

public class ConditionNotUsingSkill : ConditionBase
{
    public ConditionNotUsingSkill(string param)
        : base(param)
    {

    }

    public override bool CheckCondition(CharacterBaseCtrl ctrl)
    {
        bool result = true;
        foreach (SubSkillBase runningSkill in ctrl.SkillComponent.RunningList)
        {
            if (!runningSkill.IsPassiveSkill)
            {
                result = false;
            }
        }

        return result;
    }
}
