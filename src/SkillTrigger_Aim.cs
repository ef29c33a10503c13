/*
 * Writes the sub-skill's SkillTarget in a single frame and ends at once. The caster's yaw is kept
 * and pitch and roll are zeroed, and the target point follows the TargetId character only while
 * that character is alive.
 */
using UnityEngine;

/// <summary>
/// 按释放者现在的朝向瞄准：技能的方向为释放者的朝向，目标点为目标角色的位置（没有时为前方技能距离处）
/// </summary>
public class SkillTrigger_Aim : SkillTrigger.SkillTriggerBase
{
    public SkillTrigger_Aim(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, skillBase, condition)
    {
    }

    public override void Start()
    {
        base.Start();
        SkillTarget target = _subSkill.SkillTarget;
        if (target != null)
        {
            Transform self = _subSkill.Ctrl.SelfTrans;
            target.StartEuler = new Vector3(0, self.eulerAngles.y, 0);
            CharacterBaseCtrl ctrl = RoomDataManager.instance.GetPlayerCtrl(target.TargetId);
            RuneSkillData dt = SkillTrigger.ParseSkillTxt.Instance.GetRuneSkillData(_subSkill.MainSkillId);
            // Falls back to 1 when the rune data is missing or its Distance is not positive, so
            // the fallback point is one unit ahead of the caster.
            float distance = dt != null && dt.Distance > 0 ? dt.Distance : 1f;
            target.TargerPos = ctrl != null && !ctrl.HasDead ? ctrl.SelfTrans.position : self.position + self.forward * distance;
        }
        End();
    }
}
