/*
 * Turns the sub-skill's effect from a start rotation to an end rotation over a set time after a
 * delay. Start snaps the effect to the start rotation and resets the clock, and each Action call
 * advances the clock and interpolates.
 */
using UnityEngine;

public class SkillTrigger_FxRotation : SkillTrigger.SkillTriggerBase
{
    Quaternion _start;

    Quaternion _end;

    float _delayTime;

    float _rotateTime;

    float _time;

    public SkillTrigger_FxRotation(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, Quaternion startQua, Quaternion endQua, float rotateTime = 0f, float delayTime = 0f) : base(index, subSkillBase, condition)
    {
        _start = startQua;
        _end = endQua;
        _delayTime = delayTime;
        _rotateTime = rotateTime;
    }

    public override void Start()
    {
        base.Start();
        _subSkill.Fx.transform.rotation = _start;
        _time = 0;
    }

    public override void Action()
    {
        base.Action();
        _time += Time.deltaTime;
        if(_time >= _delayTime)
        {
            // Quaternion.Lerp clamps its factor. With a delay of 0.2 and a rotateTime of 1, the
            // effect is halfway at 0.7 s and stays at the end rotation from 1.2 s on.
            _subSkill.Fx.transform.rotation = Quaternion.Lerp(_start, _end, (_time - _delayTime) / _rotateTime);
        }
        
    }
}
