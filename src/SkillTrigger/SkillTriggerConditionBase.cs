/*
 * Default trigger condition: Init ignores its parameters, CheckCondition always passes and
 * OnUpdate does nothing.
 */
using UnityEngine;
using Tiger.Timers;
namespace SkillTrigger
{
    /// <summary>
    /// 触发器条件
    /// </summary>
    public class SkillTriggerConditionBase
    {
        public virtual void Init(string[] param) { }

        public virtual bool CheckCondition()
        {
            return true;
        }

        public virtual void OnUpdate() { }
    }
}
