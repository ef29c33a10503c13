/*
 * Sweeps the distance check's radius from a start distance to an end distance and back. Action
 * moves its timer forward until it reaches the change time, then backward until it reaches zero.
 * It lerps the radius from the timer and checks at the base interval. The return to zero ends the
 * trigger with a positive dart result.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 检测距离
/// </summary>
public class SkillTrigger_CheckDistanceAnimation : SkillTrigger_CheckDistance
{
    float _changeTime;
    float _disStart;
    float _disEnd;
    float _curTime;
    int _timeDirection = 1;
    float _baseScale = 1f;

    public SkillTrigger_CheckDistanceAnimation(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float disStart, float disEnd, float changeTime, float checkInterval, bool update = false) : base(index, subSkillBase, condition, disStart, checkInterval, update)
    {
        _disStart = disStart;
        _disEnd = disEnd;
        _changeTime = changeTime;
        _checkInterval = checkInterval;
        _timeDirection = 1;
    }

    public override void Start()
    {
        base.Start();
        _checkDis = _disStart;
        // Ratio of the current radius to the base radius; it is stored but never read.
        _baseScale = _subSkill.Ctrl.ppData.ModelRadius / _subSkill.Ctrl.ppData.BaseRadius;
    }

    public override void Action()
    {
        // base.Action is not called here, so the parent's mission, buff and ground gates and its
        // radius override do not apply.
        if (_subSkill.Ctrl.HasDead)
        {
            End(); return;
        }

        _curTime += Time.deltaTime * _timeDirection;
        if (_timeDirection == 1)
        {
            if (_curTime >= _changeTime)
            {
                _timeDirection = -1;
            }
        }
        else
        {
            if (_curTime <= 0)
            {
                _timeDirection = 1;
                // End does not return here, so one more check runs on the frame the sweep
                // finishes.
                End();
            }
        }

        // Mathf.Lerp clamps the ratio, so overshooting the change time still gives the end
        // distance. For example, start 1, end 3, change time 2 and timer 1 give a radius of 2.
        _checkDis = Mathf.Lerp(_disStart, _disEnd, _curTime / _changeTime);
        CheckDis();
    }

    public override void End()
    {
        base.End();
        // The parent's End broadcasts a failed result first, so listeners receive false and then
        // true.
        SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, true);
    }
}
