/*
 * Jumps the owner in a straight line back to the sub-skill's initial position over 0.5 s, keeping
 * its current height. Start clears the sprint buffs and plays the attack animations. Action times
 * the jump and calls End, which detaches Start from the jump-to-skill-point notification and
 * broadcasts the change with false.
 */
using DG.Tweening;
using UnityEngine;

public class SkillTrigger_JumpToBegin : SkillTrigger.SkillTriggerBase
{
    float _jumpTotalTime = 0.5f;

    float _jumpTime;

    public SkillTrigger_JumpToBegin(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, subSkillBase, condition)
    {
    }

    public override void Start()
    {
        base.Start();
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.Sprint);
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.SprintAndAddSpeedArea);
        SubSkill.Ctrl.modelEntity.PlayAttack();
        SubSkill.Ctrl.modelEntity.PlaySkill((int)AnimeIndex.Skill2);
        _jumpTime = 0;
        Vector3 toPos = SubSkill.InitPos;
        // Keeping the owner's current y makes the move purely horizontal.
        toPos.y = SubSkill.Ctrl.transform.position.y;
        SubSkill.Ctrl.transform.DOJump(toPos, 0f, 1, _jumpTotalTime).SetEase(Ease.Linear);
    }

    public override void Action()
    {
        base.Action();
        _jumpTime += Time.deltaTime;
        if (_jumpTime >= _jumpTotalTime)
        {
            End();
        }
    }

    public override void End()
    {
        base.End();
        // A new Callback around this instance's Start compares equal to any other delegate for the
        // same method and target, so release can match it.
        SubSkill.Notify.release(ConstDefine.SKILLTRIGGER_JUMP_TO_SKILLPOINT, new Callback(Start));
        SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, false);
    }
}
