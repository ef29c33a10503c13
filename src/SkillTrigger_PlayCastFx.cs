/*
 * A PlayFx variant set up as a presentation effect. It bypasses the parsing constructor, fills the
 * protected fields directly and never becomes the sub-skill's Fx. With destroyTime 0, PlayFx.Start
 * substitutes the effect's own FxDuration time or 2 seconds.
 */
using UnityEngine;

/// <summary>
/// 施法特效：在释放者的身体挂点加偏移处播放表现用的特效，存在 destroyTime 秒（0 为特效自己的时间）
/// </summary>
public class SkillTrigger_PlayCastFx : SkillTrigger_PlayFx
{
    /// <param name="isBind">绑在挂点上跟着释放者</param>
    /// <param name="followRot">偏移和特效随释放者的朝向</param>
    /// <param name="useSkillScale">按技能数据的特效缩放</param>
    public SkillTrigger_PlayCastFx(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string fxName, Vector3 offset = default, bool isBind = true, float destroyTime = 0f, bool followRot = false, bool useSkillScale = false)
        : base(index, skillBase, condition)
    {
        _fxName = fxName;
        _offset = offset;
        _bind = isBind;
        _lifeTime = destroyTime;
        _rotateOffset = followRot;
        _isMainFx = false;
        if (useSkillScale)
        {
            RuneSkillData dt = SkillTrigger.ParseSkillTxt.Instance.GetRuneSkillData(skillBase.MainSkillId);
            // FxScale is used only when RuneFxData exists, otherwise 1; without useSkillScale,
            // _scale stays Vector3.one.
            _scale = Vector3.one * (dt != null && dt.RuneFxData != null ? dt.FxScale : 1f);
        }
    }

    protected override Quaternion GetRotation()
    {
        // Identity when not following the caster, so the offset is applied in world axes.
        return _rotateOffset ? _subSkill.Ctrl.SelfTrans.rotation : Quaternion.identity;
    }
}
