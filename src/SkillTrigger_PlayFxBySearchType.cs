/*
 * Before the base Start places the effect, this overwrites TargetId and TargerPos with whatever
 * the rune's SearchType finds, so GetTargetPos then resolves to that character. When nothing is
 * found, or the rune data or SkillTarget is missing, the previous target stays.
 */
using UnityEngine;

/// <summary>
/// 按技能的选敌方式找目标，写入技能目标，在目标位置加偏移处播放子技能的特效（如从目标头顶落下）
/// </summary>
public class SkillTrigger_PlayFxBySearchType : SkillTrigger_PlayFxAtTargetIdPos
{
    private bool _ignoreRepeat;

    public SkillTrigger_PlayFxBySearchType(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string FxName, string position, bool followRot, float scaleAddPercent, float fxScale, float scaleAdd, bool useTargetId, bool ignoreRepeat)
        : base(index, skillBase, condition, FxName, position, followRot, scaleAddPercent, fxScale, scaleAdd, useTargetId)
    {
        _ignoreRepeat = ignoreRepeat;
    }

    public override void Start()
    {
        RuneSkillData dt = SkillTrigger.ParseSkillTxt.Instance.GetRuneSkillData(_subSkill.MainSkillId);
        SkillTarget target = _subSkill.SkillTarget;
        if (dt != null && target != null)
        {
            // Self_35 is replaced by Enemy so the search never picks the caster; ignoreRepeat is
            // passed straight through to the search.
            SkillTargetEnum type = target.TargetType == SkillTargetEnum.Self_35 ? SkillTargetEnum.Enemy : target.TargetType;
            CharacterBaseCtrl found = SkillTools.GetTargetBySeachType(_subSkill.Ctrl, dt.SearchType, type, false, dt.Distance > 0 ? dt.Distance : 999f, false, _ignoreRepeat);
            if (found != null)
            {
                target.TargetId = found.OwnerID;
                target.TargerPos = found.SelfTrans.position;
            }
        }
        base.Start();
    }
}
