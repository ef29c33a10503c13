/// <summary>
/// 减速技效果
/// </summary>

using SkillCollider;
using UnityEngine;

namespace SkillTrigger
{

    /// <summary>
    /// Slows a flying skill after each hit and restores it when a timer runs out. Start takes the
    /// FlyParam of the sub-skill's SkillTrigger_Fly sibling. Each hit sets its Speed to the rune
    /// speed times the slow factor and enlarges the effect by 10 percent. Action counts the timer
    /// down each frame and resets speed and scale once it reaches zero.
    /// </summary>
    public class SkillTrigger_Hit_FlySlowDown : SkillTrigger_Hit
        {
            private float _slowDownTime;
            private float _speed;
            private bool _hasHitGround;
            private float _time;
            FlyAction.FlyParam _param;

            public override void Start()
            {
                base.Start();
                // When several siblings match, the last one's FlyParam is kept.
                for (int i = 0, length = _subSkill.Triggers.Length; i < length; i++)
                {
                    if (_subSkill.Triggers[i] is SkillTrigger_Fly)
                    {
                        _param = (_subSkill.Triggers[i] as SkillTrigger_Fly).FlyParam;
                    }
                }
            }

            public SkillTrigger_Hit_FlySlowDown(int index, SubSkillBase subSkill, SkillTriggerConditionBase condition, DamageType damageType, float damage,
                int hitCount, string hitFxName, SkillEffect[] buffList,string hitSound, float speedDown, float slowDownTime)
                : base(index, subSkill, condition, damageType, damage, hitCount, hitFxName, buffList,hitSound, BodyBips.BodySurroundRoot)
            {
                _speed = speedDown;
                _slowDownTime = slowDownTime;
            }

            /// <summary>
            /// _time starts at 0, so before any hit, and after the timer expires, the rune speed
            /// and scale are written every frame.
            /// </summary>
            public override void Action()
            {
                base.Action();
                _time -= Time.deltaTime;
                if (_time <= 0)
                {
                    _param.Speed = _dt.Speed;
                    _subSkill.Fx.transform.localScale = Vector3.one*_dt.FxScale;
                }
                
            }

            protected override void ReceiveHit(Collider collider, Vector3 hitPoint, OnTriggerType type)
            {
                base.ReceiveHit(collider, hitPoint, type);
                // Example: rune speed 8 with speedDown 0.25 gives 2 until slowDownTime elapses.
                // Each new hit restarts the timer.
                _param.Speed = _dt.Speed * _speed;
                _subSkill.Fx.transform.localScale = Vector3.one*_dt.FxScale*1.1f;
                _time = _slowDownTime;
            }
        }
}
