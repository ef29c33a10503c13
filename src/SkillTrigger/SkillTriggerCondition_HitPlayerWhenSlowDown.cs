/*
 * Condition that rolls a chance only while the player set by Init has a positive SpeedReduce
 * count. The count is read from the player's per-effect state array, indexed by the effect type's
 * integer value, and with no slow the roll is never made.
 */
using System;
using SkillCollider;

namespace SkillTrigger
{
    public class SkillTriggerCondition_HitPlayerWhenSlowDown : SkillTriggerConditionBase
    {
        protected int _probability;
        protected SkillEffectType _type;
        protected CharacterBaseCtrl _ctrl;
        public SkillTriggerCondition_HitPlayerWhenSlowDown(int probability)
        {
            _probability = probability;
        }

        #region Apis
        public override void Init(string[] param)
        {
            // param[0] is the player id. CheckCondition dereferences _ctrl, so Init must come
            // first.
            _ctrl = RoomDataManager.instance.GetPlayerCtrl(param[0]);
        }

        public override bool CheckCondition()
        {
            //如果击中玩家且玩家的状态处于减速则返回true，用来控制是否触发触发器，具体OnHit放在触发器里面
            if (_ctrl.playerStateNum[(int)SkillEffectType.SpeedReduce]>0)
            {
                // Probability p passes rolls 0..p-1 out of 0..99, so 50 passes 50 of 100.
                if (_probability > UnityEngine.Random.Range(0, 100))
                {
                    return true;
                }
            }
            return false;
        }

        public override void OnUpdate()
        {
            
        }
        #endregion

    }
}
