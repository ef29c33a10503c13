/*
 * Summons one monster straight in front of a boss, 1.5 units beyond the boss's model radius so it
 * does not spawn inside the body, facing the boss's way, then ends at once.
 */
using UnityEngine;

/// <summary>
/// 首领召唤小怪：在首领前方（离身体半径外 1.5）召唤一个 monsterId 的怪物
/// </summary>
public class SkillTrigger_Summon4Boss : SkillTrigger.SkillTriggerBase
{
    private int _monsterId;

    public SkillTrigger_Summon4Boss(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, int monsterId) : base(index, skillBase, condition)
    {
        _monsterId = monsterId;
    }

    public override void Start()
    {
        base.Start();
        CharacterBaseCtrl ctrl = _subSkill.Ctrl;
        // Example: a model radius of 2 puts the monster 3.5 units ahead.
        float distance = ctrl.ppData.ModelRadius + 1.5f;
        SkillTrigger_SummonMonster.Summon(_subSkill, _monsterId, ctrl.SelfTrans.position + ctrl.SelfTrans.forward * distance, ctrl.SelfTrans.eulerAngles);
        End();
    }
}
