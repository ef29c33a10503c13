/*
 * Reflecting variant whose hit hook does nothing, so it acts like the base counter.
 */
using UnityEngine;

namespace SkillTrigger.HitParam
{
    /// <summary>
    /// 反弹
    /// </summary>
    public class HitParamReflect : HitParamBase
    {
        public HitParamReflect(GameObject fx, int count) : base(fx, count)
        {

        }

        protected override void HitEvent()
        {
            
        }

    }
}
