/*
 * Sets PlayFx's fields directly, with no offset string to parse. As a presentation effect it is
 * recycled by PlayFx.End after destory seconds. With isMainFx true it is handed to the sub-skill
 * instead, and the sub-skill ends when the time runs out.
 */
using UnityEngine;

/// <summary>
/// 在释放者的身体挂点（攻击位置）播放表现用的特效：预警、施法、怒吼等，存在 destory 秒。
/// isMainFx 为 true 时同时作为子技能的特效
/// </summary>
public class SkillTrigger_PlayFxAtAtkPos : SkillTrigger_PlayFx
{
    /// <param name="destory">存在时间（秒）</param>
    /// <param name="isAttackPosAngle">偏移和特效随释放者的朝向</param>
    /// <param name="isBind">绑在挂点上跟着释放者</param>
    /// <param name="scale">缩放，默认 1</param>
    public SkillTrigger_PlayFxAtAtkPos(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, float destory = 1f, Vector3 offset = default, bool isAttackPosAngle = false, bool isBind = true, Vector3? scale = null, bool isMainFx = false)
        : base(index, skillBase, condition)
    {
        _fxName = FxName;
        _lifeTime = destory;
        _offset = offset;
        _rotateOffset = isAttackPosAngle;
        _bind = isBind;
        _scale = scale ?? Vector3.one;
        _isMainFx = isMainFx;
    }

    protected override Quaternion GetRotation()
    {
        // Identity keeps the offset in world axes and leaves the effect unrotated.
        return _rotateOffset ? _subSkill.Ctrl.SelfTrans.rotation : Quaternion.identity;
    }
}
