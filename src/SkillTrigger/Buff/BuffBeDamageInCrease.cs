/*
 * Stat buff that raises the damage the owner takes by the buff value and counts itself in state
 * slot 19 while active.
 */
using UnityEngine;

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 受到伤害提升
    /// </summary>
    public class BuffBeDamageInCrease : BuffPropertyBase
    {

        public override void StartLogic()
        {
            _addition = new BufferAddition();
            _additionOnce = new BufferAddition();
            _addition.BeDamageInCreaseValue = _buffValue;
            _additionOnce.BeDamageInCreaseValue = _buffValue;
            // Each instance adds one to the slot counter, so overlapping buffs of this kind stack
            // the count.
            _owner.playerStateNum[19]++;
            _owner.Base_RefreshState(false);
            base.StartLogic();
        }

        public override void Finish()
        {
            // The guard keeps the counter from going below zero; each instance releases only its
            // own count.
            if (_owner.playerStateNum[19] > 0)
            {
                _owner.playerStateNum[19]--;
                _owner.Base_RefreshState(false);
            }
            base.Finish();
        }

    }
}
