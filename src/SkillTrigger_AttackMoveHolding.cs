/*
 * Writes MoveHolding and LockRotateWhenMove on the caster at Start and clears both when it
 * releases. _holding records whether a release is still owed. When _holding is false after Start
 * the trigger ends at once and leaves whatever flags Start wrote in place.
 */
using UnityEngine;

/// <summary>
/// 放技能时定住释放者：isForceGuard 不能移动，isForceResetMotion 停下当前的移动并锁住转向。
/// releaseAtEnd 时保持到子技能的其它触发器结束再放开；都为 false 时放开。没开始就被结束时也放开
/// </summary>
public class SkillTrigger_AttackMoveHolding : SkillTrigger.SkillTriggerBase, ILingerTrigger
{
    private bool _guard;
    private bool _resetMotion;
    private bool _releaseAtEnd;
    private bool _holding;

    public SkillTrigger_AttackMoveHolding(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, bool isForceGuard = true, bool isForceResetMotion = true, bool releaseAtEnd = true) : base(index, skillBase, condition)
    {
        _guard = isForceGuard;
        _resetMotion = isForceResetMotion;
        _releaseAtEnd = releaseAtEnd;
    }

    public bool Lingering
    {
        get { return true; }
    }

    public override void Start()
    {
        base.Start();
        CharacterBaseCtrl ctrl = _subSkill.Ctrl;
        ctrl.MoveHolding = _guard;
        ctrl.LockRotateWhenMove = _resetMotion;
        if (_guard || _resetMotion)
        {
            // Only a hold or a rotation lock stops the current motion; with both off the caster
            // keeps moving.
            ctrl.MoveComponent.Stop();
        }
        // For example, guard true with releaseAtEnd false gives no hold: the trigger ends now, and
        // this trigger never clears MoveHolding afterwards.
        _holding = _releaseAtEnd && (_guard || _resetMotion);
        if (!_holding)
        {
            End();
        }
    }

    public override void Action()
    {
        base.Action();
        if (_subSkill.OthersEnded())
        {
            End();
        }
    }

    public override void End()
    {
        // 还没开始就被结束（技能被打断或没等到条件）时也放开，免得释放者一直被定住
        bool waiting = _triggerState == SkillTrigger.TriggerState.Wait;
        // Clearing happens after base.End and depends on the waiting flag read above, so a trigger
        // ended before Start still releases the caster.
        base.End();
        if (_holding || waiting)
        {
            _holding = false;
            _subSkill.Ctrl.MoveHolding = false;
            _subSkill.Ctrl.LockRotateWhenMove = false;
        }
    }
}
