/*
 * Carries the sub-skill's effect along with the caster while spinning it. Start records the
 * effect's height above the caster and the starting angle. Each Action checks the end conditions
 * before moving, so the effect is never touched on the frame the trigger ends.
 */
using UnityEngine;

/// <summary>
/// 大剑绕释放者转：特效跟在释放者身上，朝向从 SkillTarget.StartEuler 起每秒转 speed 度，
/// 转 time 秒（-1 为直到子技能的其它触发器结束）
/// </summary>
public class SkillTrigger_BigSwordRotation : SkillTrigger.SkillTriggerBase, ILingerTrigger
{
    private float _speed;
    private float _time;
    private float _angle;
    private float _passTime;
    private float _height;

    public SkillTrigger_BigSwordRotation(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, float speed, float time) : base(index, skillBase, condition)
    {
        _speed = speed;
        _time = time;
    }

    public bool Lingering
    {
        // Any negative time, such as -1, makes the trigger wait for the other triggers instead of
        // a clock.
        get { return _time < 0; }
    }

    public override void Start()
    {
        base.Start();
        _passTime = 0;
        _angle = _subSkill.SkillTarget != null ? _subSkill.SkillTarget.StartEuler.y : 0;
        // Keeping the initial height offset lets the effect follow the caster's y without snapping
        // to its feet; with no effect at Start the offset is 0.
        _height = _subSkill.Fx != null ? _subSkill.Fx.transform.position.y - _subSkill.Ctrl.SelfTrans.position.y : 0;
    }

    public override void Action()
    {
        base.Action();
        _passTime += Time.deltaTime;
        // A time of 0 ends on the first Action; a missing effect or ended sibling triggers also
        // end it even when a time is set.
        if ((_time >= 0 && _passTime >= _time) || _subSkill.Fx == null || _subSkill.OthersEnded())
        {
            End();
            return;
        }
        _angle += _speed * Time.deltaTime;
        _subSkill.Fx.transform.position = _subSkill.Ctrl.SelfTrans.position + Vector3.up * _height;
        _subSkill.Fx.transform.rotation = Quaternion.Euler(0, _angle, 0);
    }
}
