/*
 * Stat buff that widens the inner knife orbit and adds or removes inner knives. Each stack puts
 * _addRadius times the buff value into KnifeRadius_2 through the owner's TotalAddition. The
 * integer part of the buff value is the number of knives added, and negative values remove knives.
 * _addKnifeCount keeps the running net count, which Refresh uses to rebuild the knives and Finish
 * uses to take them off.
 */
using UnityEngine;

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 增加内部轨道 和 刀
    /// </summary>
    public class BuffAddWeapon_2 : BuffPropertyBase
    {
        /// <summary>
        /// 增加轨道
        /// </summary>
        protected float _addRadius = 0.03f;          
        /// <summary>
        /// 增加的刀的数量
        /// </summary>
        protected int _addKnifeCount = 0;
        
        public override void StartLogic()
        {
            _addition = new BufferAddition();
            _additionOnce = new BufferAddition();
            // Example: a buff value of 2 gives 0.06 of extra inner radius.
            _addition.KnifeRadius_2 = _addRadius * _buffValue;
            _additionOnce.KnifeRadius_2 = _addRadius * _buffValue;

            // The cast truncates toward zero, so 1.9 adds one knife and -2.5 removes two.
            int count = (int)_buffValue;
            _addKnifeCount = count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    _owner.SkillComponent.Around_Inside.AddSkillBase();
                }
            }
            else
            {
                // A negative count runs the loop -count times, removing that many inner knives.
                for (int i = 0; i > count; i--)
                {
                    _owner.SkillComponent.Around_Inside.RemoveSkillBase();
                }
            }
                                                
            base.StartLogic();
        }

        public override void RefreshSuperposition()
        {
            // Stacks up to SuperpositionMax. The property is removed before _addition grows and
            // added again after.
            if (_curSuperpositionCount < Info.SuperpositionMax)
            {
                // The step is recomputed from the current buff value, so every stack adds an equal
                // radius step.
                _additionOnce.KnifeRadius_2 = _addRadius * _buffValue;
                _curSuperpositionCount++;
                _owner.TotalAddition.RemoveProperty(_addition, false);
                _addition += _additionOnce;

                int count = (int)_buffValue;
                // The net total grows with each stack and shrinks on negative values. Finish
                // removes exactly this many knives.
                _addKnifeCount += count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        _owner.SkillComponent.Around_Inside.AddSkillBase();
                    }
                }
                else
                {
                    for (int i = 0; i > count; i--)
                    {
                        _owner.SkillComponent.Around_Inside.RemoveSkillBase();
                    }
                }

                _owner.TotalAddition.AddProperty(_addition);
            }
            RefreshTime();
        }

        /// <summary>
        /// 使用技能更换时 刷新显示技能
        /// </summary>
        public void Refresh()
        {
            // Re-adds the full net count without removing any knives first. Nothing happens at
            // zero or below.
            for (int i = 0; i < _addKnifeCount; i++)
            {
                _owner.SkillComponent.Around_Inside.AddSkillBase();
            }
        }

        /// <summary>
        /// Takes off the inner blades this buff added, then runs base.Finish.
        /// </summary>
        public override void Finish()
        {
            // The loop is skipped when the count is zero or negative, so knives removed by a
            // negative value stay removed.
            for (int i = 0; i < _addKnifeCount; i++)
            {
                _owner.SkillComponent.Around_Inside.RemoveSkillBase();
            }
            base.Finish();
        }
    }
}
