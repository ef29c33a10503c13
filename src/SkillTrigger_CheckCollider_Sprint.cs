/*
 * Adds a sprint check on top of the collider trigger. After the base setup, it fetches the
 * effect's SkillCollider_Sprint. Each frame it tells that component whether the owner's sprint
 * counter is above zero, and broadcasts a positive dart result whenever the update returns false.
 */
using UnityEngine;

/// <summary>
/// 冲刺时检查碰撞
/// </summary>
public class SkillTrigger_CheckCollider_Sprint : SkillTrigger_CheckCollider
{
    SkillCollider_Sprint _sprintItem;
    bool _result;

    public SkillTrigger_CheckCollider_Sprint(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, SkillCollider.OnTriggerType triggerType, int[] hitLayers, SkillTargetEnum targetType, float checkInterval = 999f, float startTime = 0f, bool useFrame = false)
        : base(index, skillBase, condition, triggerType, hitLayers, targetType, checkInterval, startTime, useFrame)
    {

    }

    public override void Start()
    {
        base.Start();
        _sprintItem = _subSkill.Fx.GetComponent<SkillCollider_Sprint>();
    }

    public override void Action()
    {
        base.Action();
        // SkillTrigger_Charge_Fire raises this counter in its Start and lowers it in its End, so
        // the flag follows that charge.
        _result = _sprintItem.OnUpdate(_subSkill.Ctrl.playerStateNum[(int)PlayerStateType.performingsprint] > 0);
        if (!_result)
        {
            SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, true);
        }
    }

}
