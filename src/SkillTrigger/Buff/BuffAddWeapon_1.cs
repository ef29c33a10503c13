/*
 * Stat buff that widens the outer knife orbit and adds or removes outer knives. Each stack puts
 * _addRadius times the buff value into KnifeRadius_1 through the owner's shared TotalAddition. The
 * integer part of the buff value is the number of knives added, and a negative value removes
 * knives. _addKnifeCount holds the running net count, so Refresh can rebuild the knives after a
 * skill change and Finish can take them off.
 */
using UnityEngine;

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 增加外轨道 + 几把刀
    /// </summary>
    public class BuffAddWeapon_1 : BuffPropertyBase
    {
        /// <summary>
        /// 增加轨道
        /// </summary>
        protected float _addRadius = 0.05f;
        /// <summary>
        /// 增加的刀的数量
        /// </summary>
        protected int _addKnifeCount = 0;
                        
        public override void StartLogic()
        {
            _addition = new BufferAddition();
            _additionOnce = new BufferAddition();
            // Example: a buff value of 2 gives a radius bonus of 0.1 on the outer orbit.
            _addition.KnifeRadius_1 = _addRadius * _buffValue;
            _additionOnce.KnifeRadius_1 = _addRadius * _buffValue;
            
            // The cast truncates toward zero, so 2.7 adds two knives and -1.5 removes one.
            int count = (int)_buffValue;
            _addKnifeCount = count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    _owner.SkillComponent.Around_Outside.AddSkillBase();                    
                }                
            }
            else
            {
                // For a negative count the loop runs -count times, so -2 removes two outer knives.
                for (int i = 0; i > count; i--)
                {
                    _owner.SkillComponent.Around_Outside.RemoveSkillBase();
                }
            }
            base.StartLogic();
          
        }

        public override void RefreshSuperposition()
        {
            // Stacks up to SuperpositionMax. The property is taken off before _addition grows and
            // is put back after the blades change.
            if (_curSuperpositionCount < Info.SuperpositionMax)
            {
                // The per-stack amount is recomputed from the current buff value, so each stack
                // adds the same radius step.
                _additionOnce.KnifeRadius_1 = _addRadius * _buffValue;
                _curSuperpositionCount++;
                _owner.TotalAddition.RemoveProperty(_addition, false);
                _addition += _additionOnce;

                int count = (int)_buffValue;
                // The net count grows with every stack, and negative values shrink it. Refresh and
                // Finish both rely on this total.
                _addKnifeCount += count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        _owner.SkillComponent.Around_Outside.AddSkillBase();
                    }
                }
                else
                {
                    for (int i = 0; i > count; i--)
                    {
                        _owner.SkillComponent.Around_Outside.RemoveSkillBase();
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
            // Adds the whole net count again without removing anything first. Nothing happens when
            // the count is zero or negative.
            for (int i = 0; i < _addKnifeCount; i++)
            {
                _owner.SkillComponent.Around_Outside.AddSkillBase();
            }
        }

        /// <summary>
        /// Takes off the blades this buff added, then runs base.Finish.
        /// </summary>
        public override void Finish()
        {
            // The loop does nothing when _addKnifeCount is zero or negative, so knives removed by
            // a negative value are not put back here.
            for (int i = 0; i < _addKnifeCount; i++)
            {
                _owner.SkillComponent.Around_Outside.RemoveSkillBase();
            }
            base.Finish();
        }
    }
}
