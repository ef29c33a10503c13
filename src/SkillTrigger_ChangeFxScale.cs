/*
 * Animates the skill effect's local scale from a given start to a given end over a duration. Start
 * applies the start scale, Action lerps by elapsed time, and End snaps the effect to the end scale
 * if it still exists.
 */
using UnityEngine;

/// <summary>
/// 特效缩放变化
/// </summary>
public class SkillTrigger_ChangeFxScale : SkillTrigger.SkillTriggerBase
{
    float _biggerScale;
    float _time;
    float _changeTime;
    Vector3 _startScale;
    Vector3 _endScale;

    public SkillTrigger_ChangeFxScale(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float changeTime, Vector3 oldScale, Vector3 newScale) : base(index, subSkillBase, condition)
    {
        _startScale = oldScale;
        _endScale = newScale;
        _changeTime = changeTime;
    }

    public override void Start()
    {
        base.Start();
        _time = 0;
        _subSkill.Fx.transform.localScale = _startScale;
    }

    public override void Action()
    {
        base.Action();
        // The effect can disappear before the duration is over. Ending here skips the lerp, and
        // End's own null check then leaves the scale untouched.
        if (_subSkill.Fx == null)
        {
            End();
            return;
        }
        _time += Time.deltaTime;
        if (_time <= _changeTime)
        {
            _subSkill.Fx.transform.localScale = Vector3.Lerp(_startScale, _endScale, _time / _changeTime);
        }
        else End();
    }

    public override void End()
    {
        base.End();

        if (_subSkill.Fx != null)
        {
            _subSkill.Fx.transform.localScale = _endScale;
        }
    }
}
