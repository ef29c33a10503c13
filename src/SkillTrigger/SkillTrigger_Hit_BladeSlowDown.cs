/// <summary>
/// 减速拖尾
/// </summary>
namespace SkillTrigger
{
    using SkillCollider;
    using UnityEngine;

    /// <summary>
    /// Slows a circling skill effect after each hit and restores it when a timer runs out. Start
    /// finds the sub-skill's SkillTrigger_PlayAround sibling. Each hit sets that sibling's speed to
    /// the rune speed times the slow factor and enlarges the effect by 10 percent. Action counts
    /// the timer down each frame and resets speed and scale once it reaches zero.
    /// </summary>
    public class SkillTrigger_Hit_BladeSlowDown : SkillTrigger_Hit
        {
            private float _slowDownTime;
            private float _speed;
            private float _time;
            SkillTrigger_PlayAround _aroundTrigger;

            public override void Start()
            {
                base.Start();
                // If several siblings match, the last one wins. With none, _aroundTrigger stays
                // null and the first hit or Action throws.
                for (int i = 0, length = _subSkill.Triggers.Length; i < length; i++)
                {
                    if (_subSkill.Triggers[i] is SkillTrigger_PlayAround)
                    {
                        _aroundTrigger = _subSkill.Triggers[i] as SkillTrigger_PlayAround;
                    }
                }
            }

            public SkillTrigger_Hit_BladeSlowDown(int index, SubSkillBase subSkill, SkillTriggerConditionBase condition, DamageType damageType, float damage,
                int hitCount, string hitFxName, SkillEffect[] buffList,string hitSound, float speedDown, float slowDownTime)
                : base(index, subSkill, condition, damageType, damage, hitCount, hitFxName, buffList, hitSound,BodyBips.BodySurroundRoot)
            {
                _speed = speedDown;
                _slowDownTime = slowDownTime;
            }

            /// <summary>
            /// _time starts at 0, so before any hit, and after the timer expires, the rune speed
            /// and scale are re-applied every frame.
            /// </summary>
            public override void Action()
            {
                base.Action();
                _time -= Time.deltaTime;
                if (_time <= 0)
                {
                    _aroundTrigger.SpeedFloat = _dt.Speed;
                    _subSkill.Fx.transform.localScale = Vector3.one*_dt.FxScale;
                }
                
            }

            protected override void ReceiveHit(Collider collider, Vector3 hitPoint, OnTriggerType type)
            {
                base.ReceiveHit(collider, hitPoint, type);
                // Example: rune speed 10 with speedDown 0.5 gives 5 until slowDownTime elapses.
                // Each new hit restarts the timer.
                _aroundTrigger.SpeedFloat = _dt.Speed * _speed;
                _subSkill.Fx.transform.localScale = Vector3.one*_dt.FxScale*1.1f;
                _time = _slowDownTime;
            }
        }
}
