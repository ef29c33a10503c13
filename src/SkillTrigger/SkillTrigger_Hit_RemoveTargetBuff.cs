/*
 * Hit trigger that records each living character it hits. When it ends, it removes from every
 * recorded target still alive all buffs whose types appear in its buff list. Hits work as in the
 * base trigger, so buffs are first applied by chance and then stripped by type at End.
 */
using System.Collections.Generic;
using SkillCollider;
using UnityEngine;

namespace SkillTrigger
{
    /// <summary>
    /// 移除攻击目标身上的Buff永久类buff
    /// </summary>
    public class SkillTrigger_Hit_RemoveTargetBuff : SkillTrigger_Hit
    {
        private List<CharacterBaseCtrl> _list=new List<CharacterBaseCtrl>();
        public SkillTrigger_Hit_RemoveTargetBuff(int index, SubSkillBase subSkill, SkillTriggerConditionBase condition, DamageType damageType, float damage,
            int hitCount, string hitFxName, SkillEffect[] buffList,string hitSound)
            : base(index, subSkill, condition, damageType, damage, hitCount, hitFxName, buffList,hitSound, BodyBips.BodySurroundRoot)
        {
        }

        protected override void ReceiveHit(Collider collider, Vector3 hitPoint, OnTriggerType type)
        {
            base.ReceiveHit(collider, hitPoint, type);
            AddHitList();
        }

        void AddHitList()
        {
            // A target hit several times is added several times, and End's removal by type then
            // simply repeats.
            if (_target != null&&!_target.HasDead)
            {
                _list.Add(_target);
            }
        }
        
        public override void End()
        {
            base.End();
            // Targets are checked again because they may have died after being recorded.
            for (int i = 0, length = _list.Count; i < length; i++)
            {
                var target = _list[i];
                if (target != null && !target.HasDead)
                {
                    for (int j = 0, length2 = _buffList.Length; j < length2; j++)
                    {
                        if(_buffList[j]!=null)
                        target.BuffManager.RemoveBuffByType(_buffList[j].effectType);
                    }
                }
            }
        }
    }
}
