/// <summary>
/// 在技能目标角色（SkillTarget.TargetId）的位置加偏移处播放子技能的特效；useTargetId 为 false 时用释放时记下的目标点（TargerPos）。followRot 时跟着目标角色
/// </summary>
public class SkillTrigger_PlayFxAtTargetIdPos : SkillTrigger_PlayFxAtTargetPos
{
    /// <summary>
    /// Only changes the default of useTargetId to true, so GetTargetPos follows the target
    /// character's live position rather than the recorded point.
    /// </summary>
    public SkillTrigger_PlayFxAtTargetIdPos(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, string position = "0|0|0", bool followRot = false, float scaleAddPercent = 0f, float fxScale = 1f, float scaleAdd = 0f, bool useTargetId = true)
        : base(index, skillBase, condition, FxName, position, followRot, scaleAddPercent, fxScale, scaleAdd, useTargetId)
    {
    }
}
