/*
 * Deals one hit when the buff's time runs out, if the owner is still alive. The buff value is
 * turned into damage by FightTools.GetDamage and rounded up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 延时伤害
    /// </summary>
    public class BuffDelayDamage : BuffBase
    {
        public override void StartLogic()
        {
            // Only the stack and timer are set, so no effect shows until the hit lands.
            _curSuperpositionCount = 1;
            RefreshTime();
        }

        public override void Finish()
        {
            if (_owner.HasDead == false && _owner.Health > 0)
            {
                FxInit();
                _owner.OnDamage(Mathf.CeilToInt(FightTools.GetDamage(_info.damageType, _atker, _owner, _buffValue)), _info.shoterID, new List<SkillEffect>(), 0, null, 0f);
            }
            // Finish does not call base.Finish; it marks the buff over and removes it directly.
            _isOver = true;
            _owner.BuffManager.RemoveBuff(this);
        }
    }
}
