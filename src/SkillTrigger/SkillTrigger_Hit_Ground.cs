/*
 * Hit trigger that treats the first collider on layer 18 as a one-time event: it shows the hit
 * effects there and broadcasts SKILLTRIGGER_ON_END. Every hit, including that one, still goes
 * through damage and the hit countdown. Damage is skipped when the collider has no character.
 */
using EventT;
using SkillCollider;
using UnityEngine;

namespace SkillTrigger
{
        /// <summary>
        /// 击中地面
        /// </summary>
        public class SkillTrigger_Hit_Ground : SkillTrigger_Hit
        {
            private bool _hasHitGround;

            public SkillTrigger_Hit_Ground(int index, SubSkillBase subSkill, SkillTriggerConditionBase condition, DamageType damageType, float damage,
                int hitCount, string hitFxName, SkillEffect[] buffList,string hitSound)
                : base(index, subSkill, condition, damageType, damage, hitCount, hitFxName, buffList,hitSound,BodyBips.BodySurroundRoot)
            {
            }

            protected override void ReceiveHit(Collider collider, Vector3 hitPoint, OnTriggerType type)
            {
                _target = collider.GetComponent<CharacterBaseCtrl>();
                Vector3 pos = Vector3.zero;
                // The flag keeps later layer-18 hits from showing effects or broadcasting again.
                // Hits on other layers show no effects at all.
                if(!_hasHitGround)
                    if (collider.gameObject.layer == 18)
                    {
                        _hasHitGround = true;
                        //创建特效
                        ShowHitFx(hitPoint);
                        _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, true);
                    }
                //计算伤害
                CalculateDamage(ref pos);
                //命中次数，刀光扩散
                SetHitCount(pos);
            }
        }
}
