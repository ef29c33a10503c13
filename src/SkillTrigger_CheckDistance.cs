/*
 * Periodically finds targets within a radius of the owner's bone position and reports each one as
 * a trigger enter, as if a collider had been hit. Action skips the check while the mission has not
 * started, while the owner has the IgnoreCheckDis buff, or while its model is inactive or off the
 * ground. A dead owner ends the trigger, and End broadcasts a failed dart result.
 */
using UnityEngine;

/// <summary>
/// 检测距离
/// </summary>
public class SkillTrigger_CheckDistance : SkillTrigger.SkillTriggerBase
{
    public SkillTrigger_CheckDistance(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float dis, float checkInterval, bool update = true) : base(index, subSkillBase, condition)
    {
        _checkDis = dis;
        _checkInterval = checkInterval;
        _update = update;
    }

    public override void Start()
    {
        base.Start();
    }
    protected float _checkDis;
    protected float _checkInterval;
    protected float _time;
    protected CharacterBaseCtrl[] _targets;
    protected bool _update;

    public override void Action()
    {
        base.Action();
        // With update on, the radius tracks the owner's model radius plus 1 each frame, replacing
        // the constructor's distance; for example, a radius of 0.8 gives a check distance of 1.8.
        if (_update) _checkDis = _subSkill.Ctrl.ppData.ModelRadius + 1;
        if (_subSkill.Ctrl.HasDead)
        {
            End(); return;
        }
        if (GameModeManager.Instance.GameMode.CurModeState != GameModeBase.ModeState.MissionStart)
        {
            return;
        }
        if (_subSkill.Ctrl.BuffManager.HaveBuff(SkillEffectType.IgnoreCheckDis))
        {
            return;
        }

        if (!_subSkill.Ctrl.modelEntity.IsActive || !_subSkill.Ctrl.IsGround)
        {
            return;
        }
        CheckDis();
    }

    protected void CheckDis()
    {
        // The timer only advances on frames that reach this method, so frames skipped by Action do
        // not count toward the interval.
        _time += Time.deltaTime;
        if (_time >= _checkInterval)
        {
            // Subtracting the interval keeps any leftover time. With interval 0.5 and 0.6
            // accumulated, the next check comes after 0.4 more seconds.
            _time = _time - _checkInterval;
            _targets = SkillTools.GetSkillTargets(_subSkill.Ctrl, _subSkill.Ctrl.TranBone.transform.position, _subSkill.SkillTarget.TargetType, _checkDis, false);
            if (_targets != null && _targets.Length > 0)
            {
                for (int i = 0, iMax = _targets.Length; i < iMax; i++)
                {
                    if (_targets[i] != null)
                    {
                        // Each target's own Collider and position are sent with the Enter type, in
                        // the same form a physics trigger hit uses.
                        SubSkill.Notify.broadcast(SkillNotifyType.OnTriggerEnter, _targets[i].GetComponent<Collider>(), _targets[i].transform.position, SkillCollider.OnTriggerType.Enter);
                    }
                }
            }
        }
    }

    public override void End()
    {
        base.End();
        _subSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, false);
    }
}
