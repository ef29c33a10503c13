/*
 * Skill trigger that, once the model's object is active, restarts the named animator state from
 * time zero on layer 0 and then ends itself.
 */
using System;
using UnityEngine;





public class SkillTrigger_PlayAnimation : SkillTrigger.SkillTriggerBase
{


    private string _animStr;
    public SkillTrigger_PlayAnimation(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string animName) : base(index, skillBase, condition)
    {
        this._animStr = animName;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Action()
    {
        base.Action();
        // While the model is inactive nothing plays and End is not called on this pass.
        if(SubSkill.Ctrl.modelEntity.gameObject.activeSelf)
        {
            SubSkill.Ctrl.modelEntity.Animator.Play(_animStr, 0, 0);
            End();
        }
    }


    public override SkillTrigger.TriggerState OnUpdate()
    {
        return base.OnUpdate();
    }
}
