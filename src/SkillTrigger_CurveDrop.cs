/*
 * Moves the skill effect from its current position to the target point. The flight time grows with
 * horizontal distance. X and z are interpolated linearly while the height follows the effect's
 * animation curve. When the flight finishes, it ends with a positive dart result.
 */
using System;
using UnityEngine;

/// <summary>
/// 抛物线下落
/// </summary>
public class SkillTrigger_CurveDrop : SkillTrigger.SkillTriggerBase
{
    private Vector3 _destination;
    private Vector3 _startPos;
    private AnimationCurve _curve;
    private float _flyTime;
    private float _curTime;

    public SkillTrigger_CurveDrop(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, subSkillBase, condition)
    {

    }

    public override void Start()
    {
        base.Start();
        _curve = _subSkill.Fx.GetComponent<SkillCollider_AnimationCurve>().AnimationCurve;
        _startPos = _subSkill.Fx.transform.position;
        _destination = _subSkill.SkillTarget.TargerPos;
        // The landing height is held at 1 or above.
        if (_destination.y < 1) _destination.y = 1;
        // For example, a horizontal distance of 10 units gives 0.6 + 10 / 20 = 1.1 seconds of
        // flight.
        _flyTime = 0.6f + SkillTools.XZMagnitude(_subSkill.SkillTarget.TargerPos, _startPos) / 20f;
    }

    public override void Action()
    {
        base.Action();

        _curTime += Time.deltaTime;

        if (_curTime < _flyTime)
        {
            Vector3 target = Vector3.Lerp(_startPos, _destination, _curTime / _flyTime);
            // The curve's value scales the rise from start height to end height. A value of 0
            // keeps the start height, 1 reaches the destination height, and values above 1
            // overshoot.
            target.y = _startPos.y + (_destination.y - _startPos.y) * _curve.Evaluate((_curTime / _flyTime));
            _subSkill.Fx.transform.position = target;
        }
        else
        {
            End();
        }
    }

    public override void End()
    {
        base.End();
        _subSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, true);
    }
}
