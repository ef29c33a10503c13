/*
 * Flies the effect along a vertical curve toward a point 2 units above the target player's HP bar,
 * updating that point each frame while the target lives. When FlyAction_CurveVertical reports zero
 * remaining distance, it records the hit, sends a trigger enter for the target and ends. If the
 * target is missing at Start, it broadcasts a failed dart result.
 */
using System;
using UnityEngine;
/// <summary>
/// 追踪目标
/// </summary>
public class SkillTrigger_CurveVerticalFollow : SkillTrigger.SkillTriggerBase
{
    CharacterBaseCtrl _target;
    Vector3 _startPos;
    Vector3 _endPos;
    float _normalTime;
    float _remainDis = 1;
    FlyAction_CurveVertical _flyAction;
    float _height;

    public SkillTrigger_CurveVerticalFollow(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float normalTime, float height
        ) : base(index, subSkillBase, condition)
    {
        _normalTime = normalTime;
        _height = height;
    }


    public override void Start()
    {
        base.Start();
        _startPos = _subSkill.Fx.transform.position;
        _target = RoomDataManager.instance.GetPlayerCtrl(SubSkill.SkillTarget.TargetId);
        if (_target == null)
        {
            SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, false);
            return;
        }
        _endPos = _target.modelEntity.Transform_HpBar.position + Vector3.up * 2f * 1;

        float radius = SkillTools.XZMagnitude(_startPos, _endPos);
        // The second argument is the horizontal distance times 6/5, with a minimum of 6. For
        // example, 10 units gives 12 and 4 units gives 6.
        _flyAction = new FlyAction_CurveVertical(_normalTime, Mathf.Max(6, radius / 5 * 6));


    }

    public override void Action()
    {
        base.Action();
        // Once the target is dead, the end point freezes at its last position and the effect still
        // flies there.
        if (!_target.HasDead)
        {
            _endPos = _target.modelEntity.Transform_HpBar.position + Vector3.up * 2f * 1;
        }
        _remainDis = _flyAction.FlyUpdate(_subSkill.Fx, _startPos, _endPos);
        // Arrival is detected only by an exact zero from FlyUpdate.
        if (_remainDis == 0)
        {
            if (_target != null)
            {
                // The hit is entered into the sub-skill's history before the trigger enter is
                // sent.
                SubSkill.CheckHistory(_target.GetComponent<Collider>(), 999);
                SubSkill.Notify.broadcast(SkillNotifyType.OnTriggerEnter, _target.GetComponent<Collider>(), _target.transform.position, SkillCollider.OnTriggerType.Enter);
            }
            else
            {
                SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, true);
            }
            End();
        }
    }

    public override void End()
    {
        base.End();
    }
}
