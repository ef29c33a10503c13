/*
 * Spins the sub-skill's effect at a constant rate once a delay has passed. Start resets the clock,
 * and each Action call adds the frame time to it.
 */
using UnityEngine;

public class SkillTrigger_FxRotation_Speed : SkillTrigger.SkillTriggerBase
{
    private float _speed;

    private float _delayTime;

    private float _rotateTime;

    /// <summary>
    /// Reset in Start, so each run waits out the delay.
    /// </summary>
    private float _time;

    public SkillTrigger_FxRotation_Speed(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float Speed, float rotateTime, float delayTime) : base(index, subSkillBase, condition)
    {
        _speed = Speed;
        _delayTime = delayTime;
        _rotateTime = rotateTime;
    }

    public override void Start()
    {
        base.Start();
        _time = 0;
    }

    public override void Action()
    {
        base.Action();
        _time += Time.deltaTime;
        if (_time >= _delayTime)
        {
            // Speed is in degrees per second about the effect's own up axis, because Rotate
            // defaults to local space; a speed of 90 gives a quarter turn each second.
            _subSkill.Fx.transform.Rotate(Vector3.up, _speed * Time.deltaTime);
        }

    }
}
