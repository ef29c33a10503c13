/*
 * Runs a whole other skill as part of this sub-skill: Start builds it for the caster and starts it
 * on this sub-skill's target, Action drives its update, and the trigger ends when that skill ends.
 * Ending early shuts the inner skill down.
 */
using UnityEngine;

/// <summary>
/// 释放另一个技能（skillId），目标为本子技能的目标；运行到那个技能结束
/// </summary>
public class SkillTrigger_UseSkill : SkillTrigger.SkillTriggerBase
{
    private string _skillId;
    private SkillMain _main;

    public SkillTrigger_UseSkill(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, string skillId) : base(index, skillBase, condition)
    {
        _skillId = skillId;
    }

    public override void Start()
    {
        base.Start();
        _main = SkillTrigger.ParseSkillTxt.Instance.GetSkillMain(_subSkill.Ctrl.OwnerID, _skillId);
        if (_main == null)
        {
            // An unknown skill id ends the trigger immediately.
            End();
            return;
        }
        // The inner skill inherits whether the outer one is passive.
        _main.IsPassive = _subSkill.IsPassiveSkill;
        _main.Start(_subSkill.SkillTarget);
    }

    public override void Action()
    {
        base.Action();
        _main.OnUpdate();
        if (_main.IsEnd)
        {
            End();
        }
    }

    public override void End()
    {
        base.End();
        if (_main != null && !_main.IsEnd)
        {
            _main.ShutDown();
        }
        // Clearing _main makes a repeated End skip ShutDown.
        _main = null;
    }
}
