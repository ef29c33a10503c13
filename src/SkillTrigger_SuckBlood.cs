/*
 * Life steal: listens for the sub-skill's hit events, turns each hit into damage on the struck
 * character and heals the caster by the same amount. As a lingering trigger it does not hold the
 * sub-skill open; Action ends it once every other trigger has ended, and End unsubscribes.
 */
using EventT;
using SkillCollider;
using UnityEngine;

/// <summary>
/// 吸血：子技能每命中一次（SKILLTRIGGER_ACTION），对被命中的角色造成 value 的伤害（按 damageType 计算），
/// 释放者回同样多的血；直到子技能的其它触发器结束
/// </summary>
public class SkillTrigger_SuckBlood : SkillTrigger.SkillTriggerBase, ILingerTrigger
{
    private float _value;
    private DamageType _damageType;

    public SkillTrigger_SuckBlood(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, float value, DamageType damageType) : base(index, skillBase, condition)
    {
        _value = value;
        _damageType = damageType;
        // 和 Hit 一样在建立时就收命中，开始之前的命中也算
        _subSkill.Notify.add<Collider, Vector3, OnTriggerType>(EventID.SKILLTRIGGER_ACTION, OnHit);
    }

    public bool Lingering
    {
        // Always true, so OthersEnded leaves this trigger out when deciding whether the rest are
        // done.
        get { return true; }
    }

    public override void Action()
    {
        base.Action();
        // Ending only when the others have ended keeps hits counted for as long as any other
        // trigger of the sub-skill runs.
        if (_subSkill.OthersEnded())
        {
            End();
        }
    }

    public override void End()
    {
        base.End();
        // The subscription made in the constructor is only undone here, so hits stop draining once
        // the trigger ends.
        _subSkill.Notify.release<Collider, Vector3, OnTriggerType>(EventID.SKILLTRIGGER_ACTION, OnHit);
    }

    private void OnHit(Collider collider, Vector3 hitPoint, OnTriggerType type)
    {
        CharacterBaseCtrl target = collider != null ? collider.GetComponent<CharacterBaseCtrl>() : null;
        CharacterBaseCtrl self = _subSkill.Ctrl;
        // Hits on colliders without a character, on dead targets, or while the caster is dead are
        // ignored.
        if (target == null || target.HasDead || self.HasDead)
        {
            return;
        }
        float value = FightTools.GetDamage(_damageType, self, target, _value);
        if (value > 0)
        {
            // Positive damage is rounded and raised to at least 1, so 0.3 deals and heals 1 and
            // 2.6 deals and heals 3.
            int damage = Mathf.Max(1, Mathf.RoundToInt(value));
            target.OnDamage(damage, self.OwnerID);
            // The heal uses the rounded damage rather than the raw value, so both sides always
            // match.
            self.Base_AddBlood(damage);
        }
    }
}
