/*
 * Ends the sub-skill step when the caster reports that a named animation has finished. Start
 * subscribes to the caster's ON_ANIM_END. End removes ImmuneDeBuff buffs, broadcasts either the
 * finish event or BrokeAction_0, and unsubscribes.
 */
using UnityEngine;
using EventT;

public class SkillTrigger_EndTriggerForAni : SkillTrigger.SkillTriggerBase
{
    private string _animStr;
    private bool _finish;

    public SkillTrigger_EndTriggerForAni(int index, SubSkillBase skillBase,
        SkillTrigger.SkillTriggerConditionBase condition, string animName, bool finish = false) : base(index, skillBase, condition)
    {
        _animStr = animName;
        _finish = finish;
    }

    public override void Start()
    {
        base.Start();
        _subSkill.Ctrl.Notify.add<string>(EventID.ON_ANIM_END, OnAnimEvent);
    }

    public override void Action()
    {
        base.Action();
    }

    private void OnAnimEvent(string aniName)
    {
        // Other animation names are ignored, so the trigger keeps running until the named one
        // ends.
        if (_animStr == aniName)
        {
            End();
        }
    }

    public override void End()
    {
        base.End();
        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.ImmuneDeBuff);
        if (_finish)
        {
            SubSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, false);
        }
        else
        {
            SubSkill.Notify.broadcast((ushort)SubSkillBase.SubSkillEvent.BrokeAction_0);
        }
        _subSkill.Ctrl.Notify.release<string>(EventID.ON_ANIM_END, OnAnimEvent);
    }
}
