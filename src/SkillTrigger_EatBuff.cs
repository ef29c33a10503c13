/*
 * Applies one configured effect to any character that enters the sub-skill's collider, then deals
 * 999 damage to the sub-skill's own controller. The hit listener is added in the constructor and
 * released in End.
 */
using System.Collections.Generic;
using UnityEngine;
using EventT;

public class SkillTrigger_EatBuff : SkillTrigger.SkillTriggerBase
{
    /// <summary>
    /// Read as effect type, effect time, damage type and effect value; the second and fourth are
    /// scaled by 0.01, so 150 becomes 1.5.
    /// </summary>
    private int[] buff;
    
    public SkillTrigger_EatBuff(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, int[] param) : base(index, subSkillBase, condition)
    {
        this.buff = param;
        this.SubSkill.Notify.add<Collider,Vector3, SkillCollider.OnTriggerType>(EventID.SKILLTRIGGER_ACTION, ReceiveHit);
    }
    
    public override void End()
    {
        base.End();
        this.SubSkill.Notify.release<Collider,Vector3, SkillCollider.OnTriggerType>(EventID.SKILLTRIGGER_ACTION, ReceiveHit);
    }

    protected virtual void ReceiveHit(Collider collider, Vector3 hitPoint, SkillCollider.OnTriggerType type)
    {
        var targetCtrl = collider.GetComponent<CharacterBaseCtrl>();
        if (targetCtrl != null && type == SkillCollider.OnTriggerType.Enter)
        {
            List<SkillEffect> effects = new List<SkillEffect>();
            // With fewer than four values, an error is logged but the zero-damage hit still lands,
            // with an empty effect list.
            if (this.buff.Length < 4)
            {
                Debug.LogErrorFormat("Buff参数配置错误", new object[0]);
            }
            else
            {
                SkillEffect effect = new SkillEffect()
                {
                    buffProbability = 100f,
                    buffTarget = SkillEffect.BuffTargetType.Beattacker,
                    effectType =(SkillEffectType) this.buff[0],
                    effectTime = (float)this.buff[1] * 0.01f,
                    effectInterval = 0.01f,
                    damageType =(DamageType) this.buff[2],
                    effectValue = (float)this.buff[3] * 0.01f,
                    SuperpositionMax = 1
                };
                effects.Add(effect);
            }
            
            // int.Parse throws a FormatException if MainSkillId is not a whole number, and then
            // the self-damage below does not run.
            targetCtrl.OnDamage(0, this.SubSkill.Ctrl.OwnerID, effects, int.Parse(SubSkill.MainSkillId), this.SubSkill.Ctrl.transform, 0);
            SubSkill.Ctrl.OnDamage(999, SubSkill.Ctrl.OwnerID, null, 0, null, 0);
        }
    }

}
