/*
 * Places the attack-position effect turned to the caster's facing, or flipped to face backwards,
 * and can keep turning it with the caster while it lives. GetRotation overrides the rotation the
 * base class uses, and OnFxUpdate reapplies it to the live effect.
 */
using UnityEngine;

/// <summary>
/// 在攻击位置按释放者的朝向播放子技能的特效（带碰撞的刀光等），并广播开始
/// </summary>
public class SkillTrigger_PlayFxInSelfRotation : SkillTrigger_PlayFxAtAtkPos
{
    private bool _keepRotation;
    private bool _reverse;

    /// <param name="keepRotation">存在期间每帧跟上释放者的朝向</param>
    /// <param name="reverse">特效朝向释放者的背后</param>
    public SkillTrigger_PlayFxInSelfRotation(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, float destory, Vector3 offset, bool isAttackPosAngle, bool isBind, Vector3 scale, bool keepRotation = false, bool reverse = false)
        : base(index, skillBase, condition, FxName, destory, offset, isAttackPosAngle, isBind, scale, true)
    {
        _keepRotation = keepRotation;
        _reverse = reverse;
    }

    protected override Quaternion GetRotation()
    {
        Quaternion rot = _subSkill.Ctrl.SelfTrans.rotation;
        // Multiplying on the right by a 180-degree yaw turns the effect about its own up axis, so
        // a caster facing yaw 30 gives an effect facing yaw 210.
        return _reverse ? rot * Quaternion.Euler(0, 180, 0) : rot;
    }

    protected override void OnFxUpdate()
    {
        // With keepRotation off, the rotation set when the effect was placed is left alone.
        if (_keepRotation && _fx != null)
        {
            _fx.transform.rotation = GetRotation();
        }
    }
}
