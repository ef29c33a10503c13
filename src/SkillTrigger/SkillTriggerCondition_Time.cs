/*
 * Two timer conditions. The first adds frame time in OnUpdate and passes once the total reaches a
 * threshold, which Init overwrites from param[1]. The second does not tick itself: Init adds
 * param[0] to its running total. Each passing check resets that total to zero and switches the
 * threshold from the first value to the period, so with immediately set the first check passes at
 * once.
 */
using System.Diagnostics;
using UnityEngine;

namespace SkillTrigger
{
    public class SkillTriggerCondition_Time : SkillTriggerConditionBase
    {
        private float _time;
        private float _startTime;
        public SkillTriggerCondition_Time(float time = 0f)
        {
            _startTime = time;
        }
        public override void Init(string[] param)
        {
            try
            {
                // On a parse failure the error is logged and the constructor's value is kept.
                _startTime = float.Parse(param[1]);
            }
            catch
            {
                UnityEngine.Debug.LogError("时间条件数据解析错误");
            }

        }

        public override bool CheckCondition()
        {
            if (_time >= _startTime)
            {
                return true;
            }
            return false;
        }

        public override void OnUpdate()
        {
            _time += Time.deltaTime;
        }
    }
    public class SkillTriggerCondition_TimeCountDown : SkillTriggerConditionBase
    {
        private float _time;
        private float _curTime;
        private float _firstTime;
        public SkillTriggerCondition_TimeCountDown(float time,bool immediately)
        {
            _time = time;
            _firstTime = immediately?0:_time;
        }
        public override void Init(string[] param)
        {
           _curTime+= ValueParseTool.ToFloat(param[0]);
        }

        public override bool CheckCondition()
        {
            // Example: time 2 and immediately false. Init adding 1, then 1 again, makes the second
            // check pass; the total resets, and 2 more must be added before the next pass.
            if (_curTime >=_firstTime)
            {
                _firstTime = _time;
                _curTime = 0;
                return true;
            }
            return false;
        }
    }
   
}
