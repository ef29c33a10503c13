/*
 * Enables the collider on the sub-skill's effect and passes it to the effect's SkillCollider
 * component, using hit settings built in the constructor. If a start delay is set, this setup runs
 * later on a timer. In frame mode, Action counts frames and turns the collider off when the budget
 * runs out. End turns the collider off if the effect still exists.
 */
using UnityEngine;

/// <summary>
/// 开始检查碰撞
/// </summary>
public class SkillTrigger_CheckCollider : SkillTrigger.SkillTriggerBase
{
    /// <summary>
    /// This is the frame budget for frame mode; Start resets it to 15 regardless of this initial
    /// value.
    /// </summary>
    protected int _frame = 30;
    protected SkillCollider.ColliderInfo _colliderInfo;
    protected float _startTime;
    protected bool _useFrame;
    protected Collider _collider;

    public SkillTrigger_CheckCollider(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, SkillCollider.OnTriggerType triggerType, int[] hitLayers, SkillTargetEnum targetType, float checkInterval = 999f, float startTime = 0f, bool useFrame = false)
        : base(index, skillBase, condition)
    {
        _colliderInfo = new SkillCollider.ColliderInfo(skillBase.Ctrl, triggerType, hitLayers, targetType, checkInterval);
        _startTime = startTime;
        _useFrame = useFrame;
    }

    public override void Start()
    {
        base.Start();
        // Without an effect, nothing is set up and _collider stays null, so Action's frame count
        // never runs.
        if (SubSkill.Fx == null) return;
        _collider = SubSkill.Fx.GetComponent<Collider>();
        var skillCollider = SubSkill.Fx.GetComponent<SkillCollider.SkillCollider>();
        _frame = 15;
        _collider.enabled = true;
        if (_startTime > 0)
        {
            _collider.enabled = false;
            // The delay is given in seconds and passed to the timer in milliseconds; for example,
            // 0.3 s becomes 300.
            TimerSystem.Inst.AddTimer((int)(_startTime * 1000f), () =>
            {
                // The trigger ended during the delay: its collider stays off.
                if (_triggerState == SkillTrigger.TriggerState.End)
                    return;
                _collider.enabled = true;
                skillCollider.Init(SubSkill, _colliderInfo);
            });
        }
        else
            skillCollider.Init(SubSkill, _colliderInfo);
    }

    public override void Action()
    {
        base.Action();
        if (_useFrame)
        {
            // In frame mode the collider shuts itself off after its frame budget runs out; the
            // count waits while the collider is off or missing.
            if (_frame > 0 && _collider != null && _collider.enabled)
            {
                _frame--;
                if (_frame <= 0)
                {
                    _collider.enabled = false;
                }
            }
        }
    }

    public override void End()
    {
        base.End();
        if (_subSkill.Fx != null)
        {
            // _collider is only assigned when Start found an effect, so End looks it up again
            // here.
            if (_collider == null)
                _collider = _subSkill.Fx.GetComponent<Collider>();

            if (_collider != null)
                _collider.enabled = false;
        }
    }
}
