/*
 * Jumps the owner in a straight 0.7 s line to the sub-skill target's start position, as adjusted
 * by SkillTools.GetFlashPoint from the owner's current spot. Action counts elapsed time against
 * the tween's length and then ends the trigger, which broadcasts the change with false.
 */
using UnityEngine;
using DG.Tweening;

public class SkillTrigger_JumpToPosition : SkillTrigger.SkillTriggerBase
{
    float _jumpTotalTime = 0.7f;

    float _jumpTime;

    Vector3 _endPoint;

    public SkillTrigger_JumpToPosition(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, subSkillBase, condition)
    {
    }

    public override void Start()
    {
        base.Start();
        // Both sprint buff types are cleared before the dash starts.
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.Sprint);
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.SprintAndAddSpeedArea);
        SubSkill.Ctrl.modelEntity.PlayAttack();
        SubSkill.Ctrl.modelEntity.PlaySkill((int)AnimeIndex.Skill2);
        _endPoint = _subSkill.SkillTarget.StartPos;
        _endPoint = SkillTools.GetFlashPoint(_subSkill.Ctrl.transform.position, _endPoint);
        _jumpTime = 0;
        SubSkill.Ctrl.transform.DOJump(_endPoint, 0f, 1, _jumpTotalTime).SetEase(Ease.Linear);
    }

    public override void Action()
    {
        base.Action();
        _jumpTime += Time.deltaTime;
        // End runs on the first Action call after the tween's full duration has elapsed.
        if (_jumpTime >= _jumpTotalTime)
        {
            End();
        }
    }

    public override void End()
    {
        base.End();
        SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, false);
    }
}
