/*
 * Switches the player between the normal body and a hidden form. It shows or hides the body and
 * weapon and the hand, and sets the invisible state count to 0 or 1. When hiding it moves the
 * owner's object to the effect layer, and when showing it moves it to layer 12.
 */
using UnityEngine;
/// <summary>
/// 下潜出丝/丝化雾
/// </summary>
public class SkillTrigger_DiveInOrOut : SkillTrigger_ActiveSelf
{

    public SkillTrigger_DiveInOrOut(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, bool active, int layer, bool autoFinish = false) : base(index, subSkillBase, condition, active, layer, autoFinish)
    {
        _active = active;
        _layer = layer;
    }

    public override void Start()
    {
        // Start sets the running state itself instead of calling base.Start, so none of the
        // parent's start steps run.
        _triggerState = SkillTrigger.TriggerState.Running;
        (_subSkill.Ctrl as PlayerCtrl).PlayerBodyActive(_active, !_active);// 激活武器
        if (!_active)
        {
            _subSkill.Ctrl.gameObject.layer = (int)CloudConst.LayerType.PlayerEffect;
        }
        else
        {
            _subSkill.Ctrl.gameObject.layer = 12;
        }
        //1返回地面上 0 变成雾。
        if (_active)
            _subSkill.Ctrl.playerStateNum[(int)PlayerStateType.invisible] = 0;//不可见
        else
            _subSkill.Ctrl.playerStateNum[(int)PlayerStateType.invisible] = 1;
        _subSkill.Ctrl.modelEntity.Hand.gameObject.SetActive(_active);
    }
}
