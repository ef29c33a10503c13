/*
 * Defines the trigger contract and a default trigger that runs a small state machine. A driver
 * calls OnUpdate each frame: while the trigger waits, its condition is ticked and checked. Once
 * the check passes, Start switches it to running, and Action then runs on each call until End
 * marks it ended. Subclasses add behavior by overriding Start, Action and End.
 */
using Data;
using SkillData;
using SkillSystem;
using System;

namespace SkillTrigger
{
    /// <summary>
    /// 技能触发器
    /// </summary>
    public abstract class SkillTriggerBase_Abs : ISkillTrigger
    {
        /// <summary>
        /// 子技能
        /// </summary>
        public abstract SubSkillBase SubSkill { get; }

        /// <summary>
        /// 触发条件
        /// </summary>
        /// <returns></returns>
        public abstract SkillTriggerConditionBase Condition { get; }

        /// <summary>
        /// 唯一的触发器ID
        /// </summary>
        public abstract string TriggerId { get; }

        /// <summary>
        /// 开始
        /// </summary>
        /// <returns></returns>
        public abstract void Start();

        /// <summary>
        /// 行动
        /// </summary>
        public abstract void Action();

        /// <summary>
        /// 结束
        /// </summary>
        public abstract void End();
    }
    public class SkillTriggerBase : SkillTriggerBase_Abs
    {
        protected int ur;
        protected TriggerState _triggerState;
        protected SubSkillBase _subSkill;
        protected string[] _params;
        protected SkillTriggerConditionBase _condition;
        protected string _triggerId;
        /// <summary>
        /// Reads subSkillBase.Ctrl.OwnerID and SubSkillId at once, so a null sub-skill or
        /// controller throws here. index goes to UUID.RandomID together with the owner and
        /// sub-skill ids.
        /// </summary>
        public SkillTriggerBase(int index,SubSkillBase subSkillBase, SkillTriggerConditionBase condition)
        {
            _subSkill = subSkillBase;
            _condition = condition;
            _triggerId= UUID.RandomID(_subSkill.Ctrl.OwnerID, _subSkill.SubSkillId,index);
        }

        #region Apis

        /// <summary>
        /// 触发器状态
        /// </summary>
        public TriggerState TriggerState
        {
            get { return _triggerState; }
        }

        public override SubSkillBase SubSkill
        {
            get { return _subSkill; }
        }

        public string[] Parameters
        {
            get { return _params; }
        }

        public override SkillTriggerConditionBase Condition
        {
            get { return _condition; }
        }

        public override string TriggerId
        {
            get { return _triggerId; }
        }

        public override void Start()
        {
            _triggerState = TriggerState.Running;
        }

        /// <summary>
        /// Returns the state after this call's work. The two checks are separate ifs, not else-if,
        /// so a trigger whose condition passes runs Action in the same call that starts it. A
        /// subclass that overrides Start without calling base.Start never reaches Running from
        /// here.
        /// </summary>
        public virtual TriggerState OnUpdate()
        {
            if (_triggerState == TriggerState.Wait)
            {
                _condition.OnUpdate();
                if (_condition.CheckCondition())
                {
                    Start();
                }
            }
            if (_triggerState == SkillTrigger.TriggerState.Running)
            {
                Action();
            }
            return _triggerState;
        }

        /// <summary>
        /// Once ended, the state is neither Wait nor Running, so OnUpdate only returns it.
        /// </summary>
        public override void End()
        {
            _triggerState = TriggerState.End;
        }

        public override void Action()
        {
        }
        #endregion




    }
}
