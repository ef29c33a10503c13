/*
 * Condition that latches true when the controller's ON_ANIM_END event carries the given name.
 * CheckCondition only reads the flag, so after the first match it stays true for every later
 * check.
 */
using EventT;
using UnityEngine;

namespace SkillTrigger
{
    /// <summary>
    /// 指定动画播放完
    /// </summary>
    public class SkillTriggerCondition_AnimaFinish : SkillTriggerConditionBase
    {
        private CharacterBaseCtrl _ctrl;
        private string _animaEventName;
        private bool _animFinish;
        public SkillTriggerCondition_AnimaFinish(CharacterBaseCtrl ctrl,string animaEventName)
        {
            _ctrl = ctrl;
            _animaEventName = animaEventName;
            _animFinish = false;
            // The handler is registered in the constructor and released once the animation ends.
            _ctrl.Notify.add<string>(EventID.ON_ANIM_END, CheckAnimName);
        }

        public override bool CheckCondition()
        {
            return _animFinish;
        }

        void CheckAnimName(string animaEventName)
        {
            // Equals is called on the stored name, so a null animaEventName from the constructor
            // throws on the first event. Any other name is ignored and leaves the flag unchanged.
            if (_animaEventName.Equals(animaEventName))
            {
                _animFinish = true;
                _ctrl.Notify.release<string>(EventID.ON_ANIM_END, CheckAnimName);
            }
        }
    }
}
