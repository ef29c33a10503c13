/*
 * Shows a warning effect at the attack position whose depth (local z scale) grows linearly from
 * zero to the configured scale over delET seconds, while x and y stay at full size.
 */
using UnityEngine;

/// <summary>
/// 攻击位置的预警特效：在 delET 秒内从零长伸到 effectScale，存在 destory 秒
/// </summary>
public class SkillTrigger_PlayFxWarning : SkillTrigger_PlayFxAtAtkPos
{
    private float _growTime;

    public SkillTrigger_PlayFxWarning(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, float destory, Vector3 offset, bool isAttackPosAngle = true, bool isBind = true, Vector3? effectScale = null, float delET = 0f)
        : base(index, skillBase, condition, FxName, destory, offset, isAttackPosAngle, isBind, effectScale)
    {
        _growTime = delET;
    }

    public override void Start()
    {
        base.Start();
        // Applying the grow scale once here means it is already set before the first update.
        OnFxUpdate();
    }

    protected override void OnFxUpdate()
    {
        // A zero grow time skips growing and leaves the scale as the base set it.
        if (_fx != null && _growTime > 0)
        {
            // Example: grow time 0.5 and _time 0.25 give t = 0.5, so z is half of _scale.z; after
            // 0.5 seconds t stays at 1.
            float t = Mathf.Clamp01(_time / _growTime);
            _fx.transform.localScale = new Vector3(_scale.x, _scale.y, _scale.z * t);
        }
    }
}
