using UnityEngine;

namespace SkillTrigger
{
    /// <summary>
    /// Chance condition: CheckCondition rolls again on every call.
    /// </summary>
    public class SkillTriggerCondition_UseSkill : SkillTriggerConditionBase
    {
        private int _probability;

        public SkillTriggerCondition_UseSkill(int probability)
        {
            _probability = probability;
        }
        public override void Init(string[] param)
        {
            
        }

        public override bool CheckCondition()
        {
            // Random.Range(0, 100) on ints returns 0 to 99, so 0 never passes and 100 or more
            // always passes.
            if(_probability > Random.Range(0, 100))
            {
                return true;
            }

            return false;
        }
    }
}
