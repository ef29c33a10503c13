namespace SkillTrigger
{
    /// <summary>
    /// 无参数 纯概率触发
    /// </summary>
    public class SkillTriggerCondition_NoParam : SkillTriggerConditionBase
    {
        private int _probability;
        public SkillTriggerCondition_NoParam(int probability)
        {
            _probability = probability;
        }

        public override void Init(string[] param)
        {
           
        }

        /// <summary>
        /// Probability p passes rolls 0..p-1 out of 0..99, so 100 or more always passes.
        /// </summary>
        public override bool CheckCondition()
        {
            if (_probability > UnityEngine.Random.Range(0, 100))
            {
                return true;
            }
            return false;
        }
    }
}
