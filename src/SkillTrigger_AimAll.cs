/*
 * Runs in one frame and then ends. It gathers every character the skill may hit within range of
 * the caster and, for each one that has a collider, broadcasts the same hit message a collider
 * Enter would.
 */
using EventT;
using SkillCollider;
using UnityEngine;

/// <summary>
/// 瞄准技能距离内所有的目标：对每个都在子技能的 Notify 上发一次命中（SKILLTRIGGER_ACTION），交给 Hit 结算
/// </summary>
public class SkillTrigger_AimAll : SkillTrigger.SkillTriggerBase
{
    public SkillTrigger_AimAll(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, skillBase, condition)
    {
    }

    public override void Start()
    {
        base.Start();
        CharacterBaseCtrl ctrl = _subSkill.Ctrl;
        RuneSkillData dt = SkillTrigger.ParseSkillTxt.Instance.GetRuneSkillData(_subSkill.MainSkillId);
        // 999 stands in for an effectively unlimited range when no positive Distance is
        // configured.
        float range = dt != null && dt.Distance > 0 ? dt.Distance : 999f;
        // A Self_35 target type is swapped for Enemy, so aiming at all never turns on the caster,
        // and a missing SkillTarget also means Enemy.
        SkillTargetEnum type = _subSkill.SkillTarget != null && _subSkill.SkillTarget.TargetType != SkillTargetEnum.Self_35 ? _subSkill.SkillTarget.TargetType : SkillTargetEnum.Enemy;
        foreach (CharacterBaseCtrl target in SkillTools.GetSkillTargets(ctrl, ctrl.SelfTrans.position, type, range, false))
        {
            Collider collider = target.CtrlController != null ? target.CtrlController : target.GetComponent<Collider>();
            if (collider != null)
            {
                // Set before each broadcast so hit handlers see the character being hit; after the
                // loop it holds the last one.
                _subSkill.LastHitPlayer = target;
                _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ACTION, collider, target.SelfTrans.position, OnTriggerType.Enter);
            }
        }
        End();
    }
}
