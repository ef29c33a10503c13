/*
 * Ends the sub-skill step after a fixed time counted down in Action. End then clears ImmuneDeBuff
 * buffs, cross-fades to a closing animation if one is named, and broadcasts either the finish
 * event or BrokeAction_0.
 */
using UnityEngine;
using EventT;

public class SkillTrigger_EndTriggerForTime : SkillTrigger.SkillTriggerBase
{
    private float _endTime;
    private bool _finish;
    private string _finishAni;
    public SkillTrigger_EndTriggerForTime(int index, SubSkillBase skillBase, 
        SkillTrigger.SkillTriggerConditionBase condition, float endTime, bool finish = false, string finishAni = "") : base(index, skillBase, condition)
    {
        _endTime = endTime;
        _finish = finish;
        _finishAni = finishAni;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Action()
    {
        base.Action();
        // A negative end time turns the countdown off, and 0 ends on the first Action. The
        // countdown uses up _endTime itself, and Start does not restore it.
        if (_endTime >= 0f)
        {
            _endTime -= Time.deltaTime;
            if (_endTime < 0f)
            {
                End();
            }
        }
    }

    public override void End()
    {
        base.End();
        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.ImmuneDeBuff);
        if (_finishAni.Length > 0)
        {
            _subSkill.Ctrl.modelEntity.Animator.CrossFade(_finishAni, 0.05f);
        }
        if (_finish)
        {
            SubSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, false);
        }
        else
        {
            SubSkill.Notify.broadcast((ushort)SubSkillBase.SubSkillEvent.BrokeAction_0);
        }
    }

}
