/*
 * Retargets the sub-skill when it starts. It searches for an enemy by the given search type and
 * aims the sub-skill at it through a new SkillTarget. Unless repeats are ignored, it records that
 * enemy in the owner's SkillTargetDic under the main skill id, and End removes the record. If no
 * enemy is found, it broadcasts a failed dart result instead.
 */
using UnityEngine;

/// <summary>
/// 更变技能瞄准
/// </summary>
public class SkillTrigger_ChangeSkillTarget : SkillTrigger.SkillTriggerBase
{
    protected bool _ignoreRepeat;
    protected RuneSkillData.SearchEnemyType _searchType;
    protected CharacterBaseCtrl _target;

    public SkillTrigger_ChangeSkillTarget(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, RuneSkillData.SearchEnemyType searchType, bool ignoreRepeat = false)
        : base(index, subSkillBase, condition)
    {
        _ignoreRepeat = ignoreRepeat;
        _searchType = searchType;
    }

    public override void Start()
    {
        base.Start();
        _target = SkillTools.GetTargetBySeachType(_subSkill.Ctrl, _searchType, SkillTargetEnum.Enemy, false, 200f, false, _ignoreRepeat);
        if (_target == null)
        {
            SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, false);
            return;
        }
        Vector3 forward = (_target.SelfTrans.position - _subSkill.Ctrl.SelfTrans.position).normalized;
        // The y component is zeroed after normalizing. The vector only feeds LookRotation, so its
        // shortened length does not matter.
        forward.y = 0;
        // The yaw toward the enemy is combined with the main camera's yaw, so the stored euler
        // angles include the camera's facing.
        SkillTarget skillTarget = new SkillTarget((Quaternion.LookRotation(forward) * Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0)).eulerAngles, Vector3.zero, _target.OwnerID, SkillTargetEnum.Enemy, false);
        _subSkill.Combine(skillTarget);
        if (!_ignoreRepeat) _subSkill.Ctrl.SkillComponent.SkillTargetDic.Add(_target.OwnerID, _subSkill.MainSkillId);
    }

    public override void End()
    {
        base.End();
        // The null check covers a Start that found no enemy, and the key check covers an entry
        // that is already gone.
        if (_target != null && _subSkill.Ctrl.SkillComponent.SkillTargetDic.ContainsKey(_target.OwnerID))
            _subSkill.Ctrl.SkillComponent.SkillTargetDic.Remove(_target.OwnerID);
    }
}
