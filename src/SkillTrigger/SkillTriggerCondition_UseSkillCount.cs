/*
 * Adds up skill-use counts and passes once the total reaches the target, then starts again from
 * zero.
 */
using UnityEngine;

namespace SkillTrigger
{
    public class SkillTriggerCondition_UseSkillCount : SkillTriggerConditionBase
    {
        int _reachCount;
        int _curCount;

        public SkillTriggerCondition_UseSkillCount(int count)
        {
            _reachCount = count;
        }

        public override void Init(string[] param)
        {
            // Each Init adds the first parameter parsed as an int; text that is not a number
            // throws.
            _curCount += int.Parse(param[0]);
        }

        public override bool CheckCondition()
        {
            if (_curCount >= _reachCount)
            {
                // With a target of 3 and +1 per Init, the check passes after the third call, then
                // needs three more.
                _curCount = 0;
                return true;
            }

            return false;
        }
    }
}
