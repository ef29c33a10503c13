/*
 * Places a presentation effect at the sub-skill's InitPos rather than on a bone. Because
 * GetBasePos is replaced whole, an area skill's target point is never used here.
 */
using UnityEngine;

/// <summary>
/// 在子技能开始时释放者所在的位置加偏移处播放表现用的特效，存在 destory 秒
/// </summary>
public class SkillTrigger_PlayFxAtInitPos : SkillTrigger_PlayFx
{
    public SkillTrigger_PlayFxAtInitPos(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, float destory, Vector3 offset, bool isBind = false, float fxScale = 1f)
        : base(index, skillBase, condition)
    {
        _fxName = FxName;
        _lifeTime = destory;
        _offset = offset;
        _bind = isBind;
        _scale = Vector3.one * fxScale;
        _isMainFx = false;
    }

    protected override Vector3 GetBasePos()
    {
        return _subSkill.InitPos;
    }
}
