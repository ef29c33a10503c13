/*
 * Stat buff that adds the buff value as damage reduction and counts itself in state slot 14 while
 * active.
 */
using UnityEngine;

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 伤害减免
    /// </summary>
    public class BuffDamageReduction : BuffPropertyBase
    {
        public override void StartLogic()
        {
            _addition = new BufferAddition();
            _additionOnce = new BufferAddition();
            _addition.DamageReductionValue = _buffValue;
            _additionOnce.DamageReductionValue = _buffValue;
            // Each instance adds one to the slot counter, so overlapping reductions stack the
            // count.
            _owner.playerStateNum[14]++;
            _owner.Base_RefreshState(false);
            base.StartLogic();
        }

        public override void Finish()
        {
            // The guard keeps the counter at zero or above; each instance releases only its own
            // count.
            if (_owner.playerStateNum[14] > 0)
            {
                _owner.playerStateNum[14]--;
                _owner.Base_RefreshState(false);
            }
            base.Finish();
        }
    }
}
