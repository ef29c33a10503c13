/*
 * Trigger that, on a character hit, parents a pooled effect to that character's Hp transform just
 * above it. It then broadcasts SKILLTRIGGER_ON_END and ends itself. A hit on a non-character still
 * broadcasts and ends it.
 */
using EventT;
using SkillCollider;
using UnityEngine;

namespace SkillTrigger
{
    public class SkillTrigger_SetUITab : SkillTriggerBase
    {
        protected GameObject _fx;
        protected string _fxName;
        public SkillTrigger_SetUITab(int index,SubSkillBase subSkillBase, SkillTriggerConditionBase condition): base(index,subSkillBase, condition)
        {
        }

        public override void Start()
        {
            base.Start();
        }
        
        public override void End()
        {
            base.End();
            SubSkill.Notify.release<Collider, Vector3, OnTriggerType>(EventID.SKILLTRIGGER_ACTION, ReceiveHit);
        }
        protected virtual void ReceiveHit(Collider collider, Vector3 hitPoint, OnTriggerType type)
        {
            CharacterBaseCtrl target = collider.GetComponent<CharacterBaseCtrl>();
            if (target != null)
            {
                _fx = GamePool.instance.GetGO(_fxName, true, GamePool.PoolType.Effect);
                _fx.transform.parent = target.Hp.transform;
                _fx.transform.localPosition = Vector3.up*0.3f;
            }
            
            SubSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, true);
            // End releases this handler from SKILLTRIGGER_ACTION, so a single hit is processed.
            this.End();
        }
    }
}
