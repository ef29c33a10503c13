/*
 * Hit trigger whose damage toggles between the constructor's value and that value times addDmg.
 * CHANGE_WPON_DMG events on the sub-skill notifier drive the switch.
 */
using SkillCollider;
using UnityEngine;

namespace SkillTrigger
{
    public class SkillTrigger_Hit_ChangeDmg : SkillTrigger_Hit
    {
        private float _backupDmg;
        private float _addDmg;
        public SkillTrigger_Hit_ChangeDmg(int index, SubSkillBase subSkill, SkillTriggerConditionBase condition, DamageType damageType, float damage,int hitCount, string hitFxName, SkillEffect[] buffList,string hitSound, float addDmg)
            : base(index, subSkill, condition, damageType, damage,hitCount, hitFxName, buffList,hitSound,BodyBips.BodySurroundRoot)
        {
            // The backup keeps the original, so repeated true events do not compound: damage 20
            // with addDmg 1.5 stays 30 however often it is switched on.
            _backupDmg = damage;
            _addDmg= addDmg;
            _subSkill.Notify.add<bool>(SkillDefine.CHANGE_WPON_DMG, ChangeDmg);
        }

        void ChangeDmg(bool active)
        {
            if (active)
            {
                _damage = _backupDmg*_addDmg;
            }
            else
            {
                _damage = _backupDmg;
            }
        }

        /// <summary>
        /// Defers to the base, which reads whatever _damage holds at hit time.
        /// </summary>
        protected override void CalculateDamage(ref UnityEngine.Vector3 pos)
        {
            base.CalculateDamage(ref pos);
        }
    }
}
