/*
 * Spins the sub-skill's effect around the caster. Start seeds the angle from the caster's current
 * yaw and broadcasts PlayAnim, and each Action moves the effect to the caster's TranFx and adds
 * Speed times deltaTime degrees. Lingering is always true, so ending depends only on OthersEnded.
 */
using EventT;
using UnityEngine;

/// <summary>
/// 旋转攻击：开始时广播 PlayAnim（瞄准和动作等它），之后子技能的特效跟着释放者每秒转 Speed 度，
/// 直到子技能的其它触发器结束
/// </summary>
public class SkillTrigger_AttackAround : SkillTrigger.SkillTriggerBase, ILingerTrigger
{
    public const float Speed = 720f;

    private float _angle;

    public SkillTrigger_AttackAround(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, skillBase, condition)
    {
    }

    public bool Lingering
    {
        get { return true; }
    }

    public override void Start()
    {
        base.Start();
        _angle = _subSkill.Ctrl.SelfTrans.eulerAngles.y;
        _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_BROADCAST, SubSkillConfig.BroadMsg.PlayAnim);
    }

    public override void Action()
    {
        base.Action();
        if (_subSkill.OthersEnded())
        {
            End();
            return;
        }
        GameObject fx = _subSkill.Fx;
        if (fx != null)
        {
            // At 720 degrees a second, a 30 fps frame adds 24 degrees; the angle advances only
            // while an effect exists, so the spin pauses rather than jumps when Fx is null.
            _angle += Speed * Time.deltaTime;
            fx.transform.position = _subSkill.Ctrl.TranFx.position;
            fx.transform.rotation = Quaternion.Euler(0, _angle, 0);
        }
    }
}
