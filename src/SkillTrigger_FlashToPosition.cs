/*
 * Moves the caster toward a target point through SkillTools.GetFlashPoint and ends inside Start;
 * SKILLTRIGGER_ON_END is broadcast only when _sendEndMsg is set.
 */
using UnityEngine;
using EventT;

public class SkillTrigger_FlashToPosition : SkillTrigger.SkillTriggerBase
{
    private Vector3 _endPoint;
    private bool _sendEndMsg;

    /// <summary>
    /// When true, the point is the live position of the player with the skill target's id plus
    /// _offset; otherwise it is the skill target's stored position.
    /// </summary>
    private bool _rightNowPos;
    private Vector3 _offset;
    public SkillTrigger_FlashToPosition(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition,bool sendEndMsg,bool rightNowPos,Vector3 offset) : base(index, subSkillBase, condition)
    {
        _sendEndMsg = sendEndMsg;
        _rightNowPos = rightNowPos;
        _offset = offset;
    }

    public override void Start()
    {
        base.Start();
        if(!_rightNowPos)
        {
            _endPoint = _subSkill.SkillTarget.TargerPos;
        }
        else
        {
            CharacterBaseCtrl attacker = RoomDataManager.instance.GetPlayerCtrl(_subSkill.SkillTarget.TargetId);
            if (attacker == null)
            {
                // If no player is found, the trigger ends without moving the caster.
                End();
                return;
            }
            // The offset is added in world space and does not turn with the target.
            _endPoint = attacker.SelfTrans.position + _offset;
        }
        _endPoint.y = SubSkill.Ctrl.transform.position.y;
        _subSkill.Ctrl.transform.position = SkillTools.GetFlashPoint(SubSkill.Ctrl.transform.position, _endPoint);
        End();
    }

    public override void End()
    {
        base.End();
        if (_sendEndMsg)
        {
            SubSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, false);
        }
    }
}
