/*
 * Counts the hits a projectile has left. GetHitResult uses up one hit, runs HitEvent and reports
 * whether more remain. A count of -1 means unlimited hits.
 */
using UnityEngine;

namespace SkillTrigger.HitParam
{
    public class HitParamBase
    {
        protected int _count;
        protected GameObject _fx;

        /// <summary>
        ///
        /// </summary>
        /// <param name="fx">特效</param>
        /// <param name="count">命中次数</param>
        public HitParamBase(GameObject fx, int count)
        {
            _count = count;
            _fx = fx;
        }

        public bool GetHitResult()
        {
            // Example: a count of 2 returns true on the first hit and false on the second. After
            // that, every call returns false and HitEvent no longer runs.
            if (_count > 0)
            {
                _count--;
                HitEvent();
                if(_count <= 0)
                {
                    return false;
                }
                return true;
            }
            else if(_count == -1)
            {
                return true;
            }

            return false;           
        }

        /// <summary>
        /// 命中触发
        /// </summary>
        protected virtual void HitEvent()
        {

        }
    }

}
