/*
 * Kills the owner through OnDeath, passing the owner's own ID, then ends at once without
 * broadcasting.
 */
using UnityEngine;

public class SkillTrigger_KillSelf : SkillTrigger.SkillTriggerBase
{
    public SkillTrigger_KillSelf(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, subSkillBase, condition)
    {
    }

    public override void Start()
    {
        base.Start();
        _subSkill.Ctrl.OnDeath(_subSkill.Ctrl.OwnerID);
        
        End();
    }

    public override void End()
    {
        base.End();
        
    } 
}
