/*
 * When the sub-skill's owner is on a different side from the local player, hides the root of the
 * effect's SkillCollider as the trigger starts; effects from owners on the same side stay
 * unchanged.
 */
using UnityEngine;

public class SkillTrigger_HideFx : SkillTrigger.SkillTriggerBase
{
    public SkillTrigger_HideFx(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, subSkillBase, condition)
    {
    }

    public override void Start()
    {
        base.Start();
        if (_subSkill.Ctrl.SideID != PlayerCtrl.LocalPlayerInstance.SideID)
        {
            GameObject go = _subSkill.Fx.GetComponent<SkillCollider.SkillCollider>().Root;
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }
}
