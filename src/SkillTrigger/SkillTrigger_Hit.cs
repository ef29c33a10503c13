/*
 * Collision damage trigger. The constructor subscribes ReceiveHit to the sub-skill's
 * SKILLTRIGGER_ACTION event, and End releases it. Each hit records the collider's character as the
 * target, plays a sound and places hit effects, applies rolled buffs and damage, and counts hits
 * down until the sub-skill is told to end. Derived hit triggers reuse these virtual steps and
 * override the handler or the effect placement. _target is shared state: each hit overwrites it,
 * and the effect, damage and buff steps all read it.
 */
using EventT;
using SkillData;
using SkillSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using SkillCollider;
using Table;
using UnityEngine;

namespace SkillTrigger
{
    /// <summary>
    /// 碰撞伤害触发器
    /// </summary>
    public class SkillTrigger_Hit : SkillTriggerBase
    {
        #region Fields

        /// <summary>
        /// Base damage passed to FightTools.GetDamage on every hit. A derived trigger may replace
        /// it between hits.
        /// </summary>
        protected float _damage;
        /// <summary>
        /// Remaining hits before the sub-skill is told to end. The value 999 turns the countdown
        /// off.
        /// </summary>
        protected int _hitCount;
        /// <summary>
        /// One or more pooled effect names separated by '|', trimmed at construction.
        /// </summary>
        protected string _hitFxName;
        protected DamageType _damageType;
        /// <summary>
        /// Buff templates rolled on every character hit. Null entries are allowed and skipped.
        /// </summary>
        protected SkillEffect[] _buffList;
        /// <summary>
        /// Declared here but never written.
        /// </summary>
        protected float[] _buffValue;
        /// <summary>
        /// Forwarded to OnDamage with each hit.
        /// </summary>
        protected float _thrust;
        protected string _hitSound;

        /// <summary>
        /// 技能的命中数据
        /// </summary>
        protected RuneSkillData _dt;

        /// <summary>
        /// Null when the collider has no CharacterBaseCtrl. Then damage is skipped and effects
        /// spawn at the hit point.
        /// </summary>
        protected CharacterBaseCtrl _target;
        /// <summary>
        /// Chooses which target transform the hit effects attach to and where HasSameHitFx searches
        /// for duplicates.
        /// </summary>
        protected BodyBips _body;
        #endregion

        /// <summary>
        /// hitFxName must be non-null because Trim is called on it. ReceiveHit is subscribed here,
        /// not in Start, so hits arrive even while the condition has not passed. _dt must be found,
        /// because CalculateDamage parses its SkillId on every character hit.
        /// </summary>
        public SkillTrigger_Hit(int index,SubSkillBase subSkill, SkillTriggerConditionBase condition, DamageType damageType, float damage, int hitCount, string hitFxName, SkillEffect[] buffList, string hitSound,BodyBips parent= BodyBips.BodySurroundRoot)
            : base(index,subSkill, condition)
        {
            _damageType = damageType;
            _damage = damage;
            _hitCount = hitCount;
            _buffList = buffList;
            _hitFxName = hitFxName.Trim();
            _hitSound = hitSound;
            SubSkill.Notify.add<Collider, Vector3, OnTriggerType>(EventID.SKILLTRIGGER_ACTION, ReceiveHit);
            _dt = BaseMgrSingleton<ParseSkillTxt>.Instance.GetRuneSkillData(SubSkill.MainSkillId);
            _body = parent;
        }

        #region Api

        public override void Start()
        {
            base.Start();
        }

        public override void Action()
        {
            base.Action();
        }

        /// <summary>
        /// base.End runs first, so the state is End before the handler is released. A derived End
        /// that skips base loses both the state change and the release.
        /// </summary>
        public override void End()
        {
            base.End();
            SubSkill.Notify.release<Collider, Vector3, OnTriggerType>(EventID.SKILLTRIGGER_ACTION,
                ReceiveHit);
        }

        #endregion

        #region Global

        /// <summary>
        /// 接受命中
        /// </summary>
        /// <param name="collider"></param>
        /// <param name="hitPoint"></param>
        /// <param name="type"> </param>
       protected virtual void ReceiveHit(Collider collider,Vector3 hitPoint,OnTriggerType type)
        {
            // Overwritten on every hit, and null for colliders without a character.
            _target = collider.GetComponent<CharacterBaseCtrl>();
            // Stays zero unless CalculateDamage hits a character. It then holds the target's
            // effect anchor, which SetHitCount hands to the skill collider.
            Vector3 pos = Vector3.zero;
           
            //创建特效
            ShowHitFx(hitPoint);

            //计算伤害
            CalculateDamage(ref pos);

            //命中次数，刀光扩散
            SetHitCount(pos);

        }

        /// <summary>
        /// 伤害计算
        /// </summary>
       protected virtual void CalculateDamage(ref Vector3 pos)
        {
            if (_target != null)
            {
                List<SkillEffect> effects = new List<SkillEffect>();
                int length = _buffList.Length;
                // Each non-null buff rolls on its own and applies when buffProbability exceeds a
                // roll of 0..99. So 100 always applies, 0 never does, and 40 applies on 40 of 100
                // rolls.
                for (int i = 0; i < length; i++)
                {
                    //debuff 是敌人BUFF 这里直接给玩家小旋风
                    if (_buffList[i] != null && _buffList[i].buffProbability > UnityEngine.Random.Range(0, 100))
                    {
                        // BuffSet edits the object CopyFrom returns, and only that object goes to
                        // the target.
                        SkillEffect effect = _buffList[i].CopyFrom();
                        BuffSet(effect);
                        effects.Add(effect);
                    }
                }
                
                int damage = 0;
                // The skill id defaults to the rune data's SkillId. int.Parse throws if that value
                // is not an integer.
                int skillId = int.Parse(_dt.SkillId);
                // Example: a MainSkillId of "1234567890" has 10 characters, so its first 8,
                // 12345678, become the skill id.
                if (SubSkill.MainSkillId.Length>8)
                {
                    skillId = int.Parse(SubSkill.MainSkillId.Substring(0,8));
                }

                // The int cast truncates toward zero, so 12.9 becomes 12.
                damage = (int)FightTools.GetDamage(_damageType, SubSkill.Ctrl, _target, _damage);
                // Passes the sub-skill effect's transform when one exists, otherwise null.
                _target.OnDamage(damage ,SubSkill.Ctrl.OwnerID, effects, skillId, _subSkill.Fx != null ? _subSkill.Fx.transform : null,_thrust);
                // Broadcasts the same truncated value that was dealt.
                SubSkill.Notify.broadcast(EventID.NOTIFY_HERO_DAMAGE, damage);
                pos = _target.TranFx.position;

            }
        }

        /// <summary>
        /// buff数据
        /// </summary>
        /// <param name="effect"></param>
        protected virtual void BuffSet(SkillEffect effect)
        {

            // Without a sub-skill the effect is left unedited.
            if (_subSkill == null)
            { return; }
            if (_subSkill.Fx != null)
            {
                effect.SourceFx = SubSkill.Fx;
                effect.targetPos = SubSkill.Fx.transform.position;
            }
            effect.shoterID = SubSkill.Ctrl.OwnerID;
            // ForceShove takes its value from AroundVelocity, so the sub-skill must be a
            // SubSkillAround. Any other type makes the as-cast yield null and this line throws.
            if (effect.effectType == SkillEffectType.ForceShove)
            {
                effect.effectValue =(_subSkill as SubSkillAround).AroundVelocity;
            }
        }

        /// <summary>
        /// 命中次数
        /// </summary>
        protected virtual void SetHitCount(Vector3 pos)
        {
            // With 999 the countdown is skipped and hits are unlimited. Otherwise, with a count of
            // 3, the third hit broadcasts SKILLTRIGGER_ON_END. Further hits, if still delivered,
            // broadcast again, because the count stays at or below zero.
            if (_hitCount != 999)
            {
                _hitCount--;
                if (_hitCount <= 0)
                {
                        //技能碰撞结束
                    if (SubSkill.Fx != null && SubSkill.Fx.GetComponent<SkillCollider.SkillCollider>() != null)
                    {
                        // Hands the last hit position to the collider before the end broadcast.
                        // The position is zero when the last hit had no character.
                        SubSkill.Fx.GetComponent<SkillCollider.SkillCollider>().HitPlayerPos = pos;
                    }

                    SubSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, true);
                }
            }
        }

        /// <summary>
        /// 目标上是否有相同的特性
        /// </summary>
        /// <param name="fxName"></param>
        /// <returns></returns>
        protected bool HasSameHitFx(string fxName)
        {
            // A duplicate is a child named "Effect_" plus the effect name under the anchor chosen
            // by _body. A null target or any other _body value reports no duplicate.
            if (_target != null)
            {
                if (_body == BodyBips.BodyEffectRoot)
                {
                    for (int i = 0,length=_target.TranFx.childCount; i <length; i++)
                    {
                        if ((_target.TranFx.GetChild(i).name).Equals("Effect_" + fxName))
                        {
                            //找到目标上相同的特效 直接退出
                            return true;
                        }
                    }

                }
                else if (_body == BodyBips.BodySurroundRoot)
                {
                    for (int i = 0,length= _target.TranSurroundFxStay.childCount; i < length; i++)
                    {
                        if ((_target.TranSurroundFxStay.GetChild(i).name).Equals("Effect_" + fxName))
                        {
                            //找到目标上相同的特效 直接退出
                            return true;
                        }
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// 创建命中特效
        /// </summary>
        /// <returns></returns>
       protected virtual GameObject[] CreateHitFx()
        {
            // Splits the name list on '|'. A name already attached to the target is skipped, so
            // repeated hits do not stack the same effect.
            string[] strs = ValueParseTool.ToStrs(_hitFxName, '|');
            List<GameObject> fxs = new List<GameObject>();
            for (int i = 0, length = strs.Length; i < length; i++)
            {
                if (!HasSameHitFx(strs[i]))
                {
                    // A null from GetGO still enters the list, and ShowHitFx skips it.
                    var fx = GamePool.instance.GetGO(strs[i], true, GamePool.PoolType.Effect);
                    // The effect named Effect_109019 gets a fixed 45-degree yaw.
                    if (fx != null && fx.name.Equals("Effect_109019"))
                    {
                        fx.transform.rotation=Quaternion.Euler(0,45,0);
                    }
                    fxs.Add(fx);
                }
            }

            return fxs.ToArray();
        }

        /// <summary>
        /// 显示攻击命中特效
        /// </summary>
        /// <param name="hitPoint"> </param>
       protected virtual void ShowHitFx(Vector3 hitPoint)
        {
            // The sound plays on every hit, before any effect is created.
            PlayHitSound(hitPoint);
            GameObject[] fxs = CreateHitFx();
            if(fxs==null){return ;}
            for (int i = 0; i < fxs.Length; i++)
            {
                GameObject fx = fxs[i];
            if (fx != null)
            {
              // With a target, the effect is moved and parented to the anchor chosen by _body, and
              // any other value falls back to TranFx. Without a target it stays at the hit point
              // with unit scale.
              if (_target != null)
              {
                   if (_body == BodyBips.BodyEffectRoot)
                   {
                       fx.transform.position = _target.TranFx.position;
                       fx.transform.parent =  _target.TranFx;
                   }
                   else if(_body==BodyBips.BodySurroundRoot)
                   {
                       fx.transform.position = _target.TranSurroundFxStay.position;
                       fx.transform.parent =  _target.TranSurroundFxStay;
                   }
                   else 
                   {
                       fx.transform.position = _target.TranFx.position;
                       fx.transform.parent = _target.TranFx;
                   }
                 // Boss targets get half-size effects, scale 0.5 on each axis; other targets get
                 // scale 1.
                 if (_target.characterType==CharacterType.Boss)
                 {
                     fx.transform.localScale=Vector3.one*0.5f;
                 }
                 else
                 {
                     fx.transform.localScale=Vector3.one;
                 }
              }
            else
              {
                  fx.transform.position = hitPoint;
                  fx.transform.localScale=Vector3.one;
              }
                   // An effect whose FxDuration is missing or has a DestroyTime of 0 goes back to
                   // the pool through a timer of 300. Other effects get no timer here.
                   FxDuration dt=fx.GetComponent<FxDuration>();
                 if(dt == null || dt.DestroyTime  == 0)
                    TimerSystem.Inst.AddTimer(300, new Callback(() =>
                    {
                       
                        GamePool.instance.RecycleGO(fx.name,fx.transform);
                    }));

                }
            }
            
        }

        /// <summary>
        /// 播放命中音效
        /// </summary>
        /// <param name="soundPos"></param>
        protected void PlayHitSound(Vector3 soundPos)
        {
            //原地大剑技能的声音挤掉连击音效
            if (_subSkill.Ctrl == PlayerCtrl.LocalPlayerInstance && PlayerCtrl.LocalPlayerInstance.WponComponent.IsWponSkill(_subSkill.MainSkillId))
            {
                // For the local player's weapon skill, the fixed combat hit sound replaces the
                // configured one. The extra argument 10 is passed only on this path.
                MgrMusic.Instance.PlaySound(soundPos, "Effect_Combat_Hit", 1f, MgrMusic.SoundType.Sound2D,10);
                return;
            }
            MgrMusic.Instance.PlaySound(soundPos, _hitSound, 1f, MgrMusic.SoundType.Sound2D);
        }

        #endregion

    }
}
