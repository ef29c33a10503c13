using System;
using UnityEngine;
/// <summary>
/// 冲锋
/// </summary>
public class SkillTrigger_Charge : SkillTrigger.SkillTriggerBase
{

    protected float maxDistance;
    protected Vector3 movePos;
    protected bool _aimTargetPos;

    public SkillTrigger_Charge(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float distance, bool aimTargetPos) : base(index, subSkillBase, condition)
    {
        maxDistance = distance;
        _aimTargetPos = aimTargetPos;
    }

    public override void Start()
    {
        base.Start();
        movePos = _subSkill.SkillTarget.TargerPos;
        Vector3 startPos = _subSkill.Ctrl.transform.position;
        Vector3 forward = (movePos - startPos).normalized;
        RaycastHit hit;
        bool stopAtHit = false;
        // The cast runs along the aim up to the maximum distance (in aim mode no farther than the
        // aimed point); the first hit on the masked layers becomes the stop point.
        if (Physics.Raycast(startPos, forward, out hit, _aimTargetPos ? Mathf.Min(maxDistance, Vector3.Distance(startPos, movePos)) : maxDistance, 99328))
        {
            stopAtHit = true;
            movePos = hit.point;
        }

        if (!stopAtHit)
        {
            // With no hit, either go straight to the aimed point, which may lie beyond the maximum
            // distance, or go exactly the maximum distance along the aim.
            if (_aimTargetPos)
            {
                movePos = _subSkill.SkillTarget.TargerPos;
            }
            else
            {
                movePos = startPos + forward * maxDistance;
            }
        }
        // Any earlier move is stopped first, so only this move's callback ends the trigger.
        _subSkill.Ctrl.MoveComponent.Stop();
        // End is the arrival callback, so the trigger finishes when the move does.
        _subSkill.Ctrl.MoveComponent.Move(movePos, _subSkill.Ctrl.ppData.ModelRadius, End);
    }

    public override void Action()
    {
        base.Action();
        if (_subSkill.Ctrl.HasDead)
        {
            End(); return;
        }
    }

    public override void End()
    {
        base.End();
        // A charge cut off before it arrives (death, interruption) stops moving.
        _subSkill.Ctrl.MoveComponent.Stop();
        // Removes the speed and debuff-immunity buffs given for the charge.
        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.SpeedUp);
        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.ImmuneDeBuff);
        SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, false);
    }
}


/// <summary>
/// 射击同时冲锋
/// </summary>
public class SkillTrigger_Charge_Fire : SkillTrigger_Charge
{

    private bool _autoFinish;
    public SkillTrigger_Charge_Fire(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float distance, bool aimTargetPos = false, bool autoFinish = false) : base(index, subSkillBase, condition, distance, aimTargetPos)
    {
        maxDistance = distance;
        _autoFinish = autoFinish;
    }

    public override void Start()
    {
        base.Start();
        // Marks the sprint that CheckCollider_Sprint watches; End clears it.
        _subSkill.Ctrl.playerStateNum[(int)PlayerStateType.performingsprint]++;
    }

    public override void Action()
    {
        base.Action();

        // The effect, if any, is pinned each frame to the body point it follows while charging.
        if (_triggerState == SkillTrigger.TriggerState.Running && _subSkill.Fx != null)
            _subSkill.Fx.transform.position = _subSkill.Ctrl.TranSurroundFxStay.position;

    }


    public override void End()
    {
        // Sets the end state directly instead of calling the base End, so the parent's buff
        // removal and result broadcast are skipped.
        _triggerState = SkillTrigger.TriggerState.End;
        _subSkill.Ctrl.MoveComponent.Stop();
        _subSkill.Ctrl.playerStateNum[(int)PlayerStateType.performingsprint]--;
        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.SpeedUp);
        // Only with auto finish is the skill result sent; otherwise a plain event is raised for
        // something else to close the skill.
        if (_autoFinish)
            SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, false);
        else
            SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_Event);
    }
}
