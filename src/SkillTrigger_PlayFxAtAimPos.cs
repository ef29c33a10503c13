/*
 * Differs from its base only in position. GetBasePos calls GetTargetPos(false), so a recorded
 * TargerPos wins over the target's current position, and by default the effect is not bound.
 */
using UnityEngine;

/// <summary>
/// 在技能瞄准的位置（目标点）播放表现用的特效，如落点的预警圈
/// </summary>
public class SkillTrigger_PlayFxAtAimPos : SkillTrigger_PlayFxAtAtkPos
{
    public SkillTrigger_PlayFxAtAimPos(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, float destory = 1f, Vector3 offset = default, bool isAttackPosAngle = false, bool isBind = false, Vector3? scale = null, bool isMainFx = false)
        : base(index, skillBase, condition, FxName, destory, offset, isAttackPosAngle, isBind, scale, isMainFx)
    {
    }

    protected override Vector3 GetBasePos()
    {
        return GetTargetPos(false);
    }
}
