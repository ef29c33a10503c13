using System;

namespace SkillTrigger
{
    /// <summary>
    /// Pure chance on each check. Probability p passes rolls 0..p-1, so 30 passes 30 of 100 rolls and
    /// 0 never passes.
    /// </summary>
    public class SkillTriggerCondition_BeHit : SkillTriggerConditionBase
    {
        private int _probability;
        public SkillTriggerCondition_BeHit(int probability)
        {
            _probability = probability;
            
        }

        public override void Init(string[] param)
        {
           
        }

        public override bool CheckCondition()
        {
            //让怪物的BUFF受击后触发，这里只用概率控制，具体受击伤害计算不放加这里
            if (_probability > UnityEngine.Random.Range(0, 100))
            {
                return true;
            }
            return false;
        }

        public override void OnUpdate()
        {
            
        }
    }
}
