/*
 * Grows the skill owner over a set duration. Start records the current local scale and model
 * radius, and also both values multiplied by the scale factor. Each Action frame lerps both values
 * by elapsed time over the duration until the end values are pinned. A dead owner ends the trigger
 * at once.
 */
using UnityEngine;

/// <summary>
/// 变大
/// </summary>
public class SkillTrigger_ChangeBigger : SkillTrigger.SkillTriggerBase
{
    float _biggerScale;
    float _time;
    float _changeTime;
    float _modelRadiusStart;
    float _modelRadiusEnd;
    Vector3 _scaleStart;
    Vector3 _scaleEnd;

    public SkillTrigger_ChangeBigger(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float changeTime, float scale) : base(index, subSkillBase, condition)
    {
        _biggerScale = scale;
        _changeTime = changeTime;
    }

    public override void Start()
    {
        base.Start();
        _time = 0;
        _modelRadiusStart = _subSkill.Ctrl.ppData.ModelRadius;
        // Radius and scale share one factor, so the collision size keeps pace with the model; with
        // factor 2, a radius of 0.5 grows to 1 while the scale doubles.
        _modelRadiusEnd = _subSkill.Ctrl.ppData.ModelRadius * _biggerScale;
        _scaleStart = _subSkill.Ctrl.transform.localScale;
        _scaleEnd = _subSkill.Ctrl.transform.localScale * _biggerScale;
    }

    public override void Action()
    {
        base.Action();
        if (_subSkill.Ctrl.HasDead)
        {
            End(); 
            return;
        }

        _time += Time.deltaTime;
        // Once the time passes the duration, the full scale and radius are set and End runs.
        if (_time <= _changeTime)
        {
            // The ratio runs from 0 to 1. For example, with a 0.5 s duration and 0.25 s elapsed,
            // the model is halfway. With a zero duration, any positive frame step skips this
            // branch and goes straight to the end values.
            _subSkill.Ctrl.transform.localScale = Vector3.Lerp(_scaleStart, _scaleEnd, _time / _changeTime);
            _subSkill.Ctrl.ppData.ModelRadius = Mathf.Lerp(_modelRadiusStart, _modelRadiusEnd, _time / _changeTime);
        }
        else
        {
            _subSkill.Ctrl.transform.localScale = _scaleEnd;
            _subSkill.Ctrl.ppData.ModelRadius = _modelRadiusEnd;
            End();
        }

    }

    public override void End()
    {
        base.End();
    }
}
