/*
 * Gives a bonus that grows as the owner loses health. Each interval, attack and KnifeSpeed_1 are
 * recomputed from the fraction of health missing times the buff value.
 */
using UnityEngine;

/// <summary>
/// 嗜血狂暴
/// </summary>
namespace SkillTrigger.Buff
{
    /// <summary>
    /// 嗜血狂暴
    /// </summary>
    public class BuffBloodRage : BuffPropertyBase
    {
        /// <summary>
        /// Does not call base.StartLogic. The bonus stays empty until the first interval.
        /// </summary>
        public override void StartLogic()
        {
            _curSuperpositionCount = 1;
            RefreshTime();
            FxInit();
            _addition = new BufferAddition();
        }

        public override void IntervalTrigger()
        {
            base.IntervalTrigger();
            _owner.TotalAddition.RemoveProperty(_addition, false);
            // Example: at 60/100 health with a value of 50, the bonus is 0.4 × 50 = 20 to both
            // stats.
            float damageAdd = ((_owner.MaxHealth - _owner.Health) * 1f) / (_owner.MaxHealth * 1f) * _buffValue;
            _addition.AddAttack = damageAdd;
            _addition.KnifeSpeed_1 = damageAdd;
            _owner.TotalAddition.AddProperty(_addition);
        }

        public override void RefreshSuperposition()
        {
            base.RefreshSuperposition();
        }
    }
}
