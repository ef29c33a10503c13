/*
 * Two conditions that latch on notifier events instead of polling. The first turns true on any
 * SKILLTRIGGER_ON_START event and then stays true. The second follows SKILLTRIGGER_BROADCAST
 * events: it becomes true when the broadcast key equals its own and false on any other key, so
 * only the latest broadcast counts. Both subscribe in their constructors, and their Init and
 * OnUpdate do nothing.
 */
using EventT;
using SkillCollider;

namespace SkillTrigger
{
    /// <summary>
    /// 广播触发
    /// </summary>
    public class SkillTriggerCondition_Broadcast : SkillTriggerConditionBase
    {
        private EventNotifyBase<ushort> _notify;
        //条件是否已经满足
        private bool _result;
        public SkillTriggerCondition_Broadcast(EventNotifyBase<ushort> notify)
        {
            _notify = notify;
            _notify.add(EventID.SKILLTRIGGER_ON_START, SetResult);
        }
        public override void Init(string[] param)
        {
        }
        public override bool CheckCondition()
        {
                return _result;
        }

        public override void OnUpdate()
        {
        }

        void SetResult()
        {
            _result = true;
        }
    }

    public class SkillTriggerCondition_BroadCondition : SkillTriggerConditionBase
    {
        private EventNotifyBase<ushort> _notify;
        //条件是否已经满足
        private bool _result;
        private string _key;
        public SkillTriggerCondition_BroadCondition(EventNotifyBase<ushort> notify,string key)
        {
            _notify = notify;
            _key = key;
            _notify.add<string>(EventID.SKILLTRIGGER_BROADCAST,SetResult);
        }

        public override void Init(string[] param)
        {
        }

        public override bool CheckCondition()
        {
            return _result;
        }

        public override void OnUpdate()
        {
            
        }

        /// <summary>
        /// Example: with key "A", the broadcasts "A" then "B" leave the condition false. A check
        /// made between them passes, and one made after fails.
        /// </summary>
        void SetResult(string key)
        {
            // _key.Equals throws here if the constructor got a null key.
            if (_key.Equals(key))
            {
                _result = true;
            }
            else
            {
                _result = false;
            }
        }
    }
   
}
