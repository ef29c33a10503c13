using System;
using UnityEngine;
/// <summary>
/// 冲锋-直线到玩家
/// </summary>
public class SkillTrigger_ChargeToPlayer : SkillTrigger.SkillTriggerBase
{
    private float animTime;
    private float maxDistance;
    private float interruptTime;
    private bool stopWhenHitPlayer;
    private string stopAniName;
    private Vector3 movePos;

    public SkillTrigger_ChargeToPlayer(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float distance,
        float interrupt, bool hitplayerstop, string _stopAniName) : base(index, subSkillBase, condition)
    {
        maxDistance = distance;
        interruptTime = interrupt;
        stopWhenHitPlayer = hitplayerstop;
        stopAniName = _stopAniName;
    }

    public override void Start()
    {
        base.Start();
        StartMove();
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

        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.ImmuneDeBuff);

        DebugGame.Log("end.;......................................................", DebugColor.Null);
        SubSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.SpeedUp);
        SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, false);
    }

    void StartMove()
    {
        // The aim is the maximum distance straight ahead along the body's facing, not toward any target.
        movePos = _subSkill.Ctrl.SelfTrans.position + _subSkill.Ctrl.SelfTrans.forward * maxDistance;
        Vector3 startPos = _subSkill.Ctrl.SelfTrans.position;
        Vector3 forward = (movePos - startPos).normalized;
        RaycastHit hit;
        // Stops at the first masked collider within the maximum distance; without a hit the
        // full maximum distance is used.
        if (Physics.Raycast(startPos, forward, out hit, maxDistance, 99328))
        {
            movePos = hit.point;
        }
        _subSkill.Ctrl.MoveComponent.Stop();
        // End is the arrival callback, which also removes the charge buffs.
        _subSkill.Ctrl.MoveComponent.Move(movePos, _subSkill.Ctrl.ppData.ModelRadius, End);
        Debug.Log("_subSkill.Ctrl.ppData.ModelRadius;......................................................" + _subSkill.Ctrl.ppData.ModelRadius);
    }

}
