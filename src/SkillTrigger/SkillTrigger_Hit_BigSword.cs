/*
 * Hit trigger that always attaches effects to the surround anchor and differs from the base in two
 * steps. CreateHitFx spawns every listed effect without checking the target for duplicates.
 * ShowHitFx places each effect at the target's TranFx and turns it along the x axis, from the
 * skill collider's root toward the target.
 */
using SkillCollider;
using System.Collections.Generic;
using UnityEngine;

namespace SkillTrigger
{
    /// <summary>
    ///大剑扩散命中
    /// </summary>
    public class SkillTrigger_Hit_BigSword : SkillTrigger_Hit
    {
        private bool _hasHitGround = false;

        /// <summary>
        /// Always passes BodySurroundRoot as the anchor.
        /// </summary>
        public SkillTrigger_Hit_BigSword(int index, SubSkillBase subSkill, SkillTriggerConditionBase condition, DamageType damageType, float damage,
            int hitCount, string hitFxName, SkillEffect[] buffList, string hitSound)
            : base(index, subSkill, condition, damageType, damage, hitCount, hitFxName, buffList, hitSound, BodyBips.BodySurroundRoot)
        {
        }

        /// <summary>
        /// Has no duplicate check, so each hit adds a fresh copy of every listed effect, even when
        /// one is already attached.
        /// </summary>
        protected override GameObject[] CreateHitFx()
        {
            string[] strs = ValueParseTool.ToStrs(_hitFxName, '|');
            List<GameObject> fxs = new List<GameObject>();
            for (int i = 0, length = strs.Length; i < length; i++)
            {
               var fx = GamePool.instance.GetGO(strs[i], true, GamePool.PoolType.Effect);
               fxs.Add(fx);
            }
            return fxs.ToArray();
        }

        protected override void ShowHitFx(Vector3 hitPoint)
        {
            PlayHitSound(hitPoint);
            GameObject[] fxs = CreateHitFx();
            if(fxs==null){return ;}
            for (int i = 0; i < fxs.Length; i++)
            {
                GameObject fx = fxs[i];
            if (fx != null)
            {
              if (_target != null)
              {
                  // Unlike the base, the position is always taken from TranFx, even when the
                  // effect is parented under TranSurroundFxStay.
                  fx.transform.position = _target.TranFx.position;
                   if (_body == BodyBips.BodyEffectRoot)
                   {
                       fx.transform.parent =  _target.TranFx;
                   }
                   else if(_body==BodyBips.BodySurroundRoot)
                   {
                       fx.transform.parent =  _target.TranSurroundFxStay;
                   }
                   else 
                   {
                       fx.transform.parent = _target.TranFx;
                   }
                 if (_target.characterType==CharacterType.Boss)
                 {
                     fx.transform.localScale=Vector3.one*0.5f;
                 }
                 else
                 {
                     fx.transform.localScale=Vector3.one;
                 }
                 // Requires the sub-skill effect to carry a SkillCollider. Example: target minus
                 // root of (3,0,4) normalizes to (0.6,0,0.8); zeroing y and z leaves (0.6,0,0), so
                 // the effect faces +x.
                 Vector3 dir=(_target.SelfTrans.position- _subSkill.Fx.GetComponent<SkillCollider.SkillCollider>().Root.transform.position).normalized;
                 dir.y = 0;
                 dir.z = 0;
                  fx.transform.rotation=Quaternion.LookRotation(dir);
              }
            else
              {
                  // Without a target no rotation is set.
                  fx.transform.position = hitPoint;
                  fx.transform.localScale=Vector3.one;
              }
                   FxDuration dt=fx.GetComponent<FxDuration>();
                 if(dt == null || dt.DestroyTime  == 0)
                    TimerSystem.Inst.AddTimer(300, new Callback(() =>
                    {
                       
                        GamePool.instance.RecycleGO(fx.name,fx.transform);
                    }));

                }
            }
        }
    }
}
