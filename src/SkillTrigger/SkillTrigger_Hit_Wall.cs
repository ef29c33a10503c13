/*
 * Hit trigger that ends its sub-skill on the first wall hit near the current mission door. That
 * hit spawns the finish effect at the sub-skill effect's position, raised to a height of at least
 * 0.5, broadcasts SKILLTRIGGER_ON_END and skips damage. Earlier wall hits farther from the door
 * deal damage without hit effects. Every other hit, including wall hits after the first, shows
 * effects and deals damage.
 */
using EventT;
using SkillCollider;
using UnityEngine;

namespace SkillTrigger
{
        /// <summary>
        /// 打到墙
        /// </summary>
        public class SkillTrigger_Hit_Wall : SkillTrigger_Hit
        {
            private bool _hasHitWall;
            private string _finishFxStr;

            public SkillTrigger_Hit_Wall(int index, SubSkillBase subSkill, SkillTriggerConditionBase condition, DamageType damageType, float damage,
                int hitCount, string hitFxName, SkillEffect[] buffList,string hitSound, string finishFx)
                : base(index, subSkill, condition, damageType, damage,hitCount, hitFxName, buffList,hitSound, BodyBips.BodySurroundRoot)
            {
                _finishFxStr = finishFx;
            }

            protected override void ReceiveHit(Collider collider, Vector3 hitPoint, OnTriggerType type)
            {
                _target = collider.GetComponent<CharacterBaseCtrl>();
                Vector3 pos = Vector3.zero;
                if (!_hasHitWall && collider.gameObject.layer == (int)GameLayer.Wall)
                {
                    // Only x is compared. A hit at x 12 with the door at x 8 is 4 away and counts;
                    // at x 14 it is 6 away and does not.
                    if (Mathf.Abs(hitPoint.x-GameModeManager.Instance.CurMission.Door.transform.position.x)<5)
                    {
                        _hasHitWall = true;
                        var finishFx=GamePool.instance.GetGO(_finishFxStr, true, GamePool.PoolType.Effect);
                        finishFx.transform.position = _subSkill.Fx.transform.position;
                        pos = _subSkill.Fx.transform.position;
                        // Example: an effect at y 0.2 puts the finish effect at y 0.5, while y 1.3
                        // is kept.
                        pos.y = pos.y < 0.5f ? 0.5f : pos.y;
                        finishFx.transform.position = pos;
                        _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ON_END, true);
                        return;
                    }
                }
                else
                {
                    //创建特效
                    ShowHitFx(hitPoint);
                }
                //计算伤害
                CalculateDamage(ref pos);
                //命中次数，刀光扩散
                SetHitCount(pos);
            }
        }
}
