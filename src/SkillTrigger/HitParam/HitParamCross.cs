/*
 * Piercing variant that uses the base hit counting unchanged.
 */
using UnityEngine;

namespace SkillTrigger.HitParam
{
    /// <summary>
    /// 穿透
    /// </summary>
    public class HitParamCross : HitParamBase
    {
        public HitParamCross(GameObject fx, int count) : base(fx, count)
        {

        }
    }
}
