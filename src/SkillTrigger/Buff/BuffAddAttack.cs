using UnityEngine;

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 增加武器伤害
    /// </summary>
    public class BuffAddAttack : BuffPropertyBase
    {
        /// <summary>
        /// _addition holds the full stacked bonus and _additionOnce holds one stack of the same
        /// size.
        /// </summary>
        public override void StartLogic()
        {
            _addition = new BufferAddition();
            _additionOnce = new BufferAddition();
            _addition.AddAttack = _buffValue;
            _additionOnce.AddAttack = _addition.AddAttack;
            base.StartLogic();
        }

        /// <summary>
        /// Stacks up to SuperpositionMax. The old total is removed before the larger one is added,
        /// so the bonus is not counted twice.
        /// </summary>
        public override void RefreshSuperposition()
        {
            if (_curSuperpositionCount < Info.SuperpositionMax)
            {
                _additionOnce.AddAttack = _buffValue;
                _curSuperpositionCount++;
                _owner.TotalAddition.RemoveProperty(_addition, false);
                _addition += _additionOnce;
                _owner.TotalAddition.AddProperty(_addition);
            }
            RefreshTime();
        }

        public override void Finish()
        {
            base.Finish();
        }
    }
}
