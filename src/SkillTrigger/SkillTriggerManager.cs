/*
 * Scene-wide MonoBehaviour that ticks every registered skill trigger each frame. Awake publishes
 * the instance and creates the lists, so the other methods need Awake to have run. Update calls
 * OnUpdate on each trigger and removes the ones returning TriggerState.End only after the loop, so
 * the list does not change mid-loop. It also keeps a lazily created map of arbitrary data keyed by
 * trigger id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SkillTrigger
{
    public class SkillTriggerManager : MonoBehaviour
    {
        static SkillTriggerManager _instance;
        public static SkillTriggerManager Instance
        {
            get {
                return _instance;
            }
        }
        List<SkillTriggerBase> _list;
        List<SkillTriggerBase> _removeList;
        private float _runTime = 1f / 60f;
        private float _curTime;

        private Dictionary<string, object> triggerData = null;
        // Use this for initialization
        void Awake()
        {
            _instance = this;
            _list = new List<SkillTriggerBase>();
            _removeList = new List<SkillTriggerBase>();
        }
        void OnDestroy()
        {
            _instance = null;
        }
        // Update is called once per frame
        void Update()
        {
            // The count is read once, so triggers added during this loop are first ticked on the
            // next frame.
            int count = _list.Count;
            for (int i = 0; i < count; i++)
            {
                var result = _list[i].OnUpdate();
                if (result == TriggerState.End)
                {
                    _removeList.Add(_list[i]);
                }
            }

            count = _removeList.Count;
            if (count > 0)
            {
                // Remove matches by reference, so each finished trigger is taken out of the live
                // list.
                for (var i = count - 1; i >= 0; i--)
                {
                    _list.Remove(_removeList[i]);
                }
                _removeList.Clear();
            }
        }

        public void AddTrigger(SkillTriggerBase trigger)
        {
            if (!_list.Contains(trigger))
            {
                _list.Add(trigger);
                // A new trigger gets its first OnUpdate at once. Its result is ignored here, so an
                // End result is only acted on by Update.
                trigger.OnUpdate();
            }
            else
            {
                // A trigger already in the list is not added twice; an error is logged instead.
                Debug.LogError("已经存在的触发器, 施法者 = " + trigger.SubSkill.Ctrl + ",技能 = " + trigger.SubSkill.SubSkillId);
            }
        }

        public SkillTriggerBase GetTrigger(string triggerId)
        {
            var count = _list.Count;
            for (int i = 0; i < count; i++)
            {
                // Linear search that returns the first trigger with a matching id, or null.
                if (_list[i].TriggerId.Equals(triggerId))
                {
                    return _list[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Removes only the first match and does not call End, unlike RemoveAll.
        /// </summary>
        public void RemoveTrigger(string triggerId)
        {
            var count = _list.Count;
            int index = -1;
            for (int i = 0; i < count; i++)
            {
                if (_list[i].TriggerId.Equals(triggerId))
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                _list.RemoveAt(index);
            }
        }

        public void RemoveAll()
        {
            // End is called on each trigger, last to first, before the list is cleared.
            for (int i = _list.Count - 1; i >= 0; i--)
            {
                _list[i].End();
            }
            _list.Clear();
        }

        public void SetTriggerData(string triggerId, object value)
        {
            if (triggerData == null)
            {
                triggerData = new Dictionary<string, object>();
            }
            
            // The indexer replaces any earlier value for the id.
            triggerData[triggerId] = value;
        }

        public T GetTriggerData<T>(string triggerId)
        {
            if (triggerData == null || !triggerData.ContainsKey(triggerId))
            {
                return default(T);
            }

            // An absent id gives default(T). A stored value of another type makes this cast throw
            // InvalidCastException.
            return (T)triggerData[triggerId];
        }
    }
}
