/*
 * Leaps the owner onto the sub-skill's target point after a delay, using a DOTween jump of a set
 * height and duration. When the tween actually starts, invincibility and ignore-check-distance
 * buffs are added through RPC. When the tween completes, End plays the idle animation, removes
 * both buffs by type and schedules the trigger-change broadcast with false on a timer.
 */
using UnityEngine;
using DG.Tweening;

public class SkillTrigger_JumpIgnoreTerrain : SkillTrigger.SkillTriggerBase
{
    float _delay = 0.5f;

    float _height = 1.0f;

    float _jumpDuration = 0.7f;

    Vector3 _endPoint;

    float interruptTime;

    public SkillTrigger_JumpIgnoreTerrain(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float delay, float duration, float jumpHeight) : base(index, subSkillBase, condition)
    {
        _delay = delay;
        _height = jumpHeight;
        _jumpDuration = duration;
    }

    public override void Start()
    {
        base.Start();
        _subSkill.Ctrl.MoveComponent.Stop();
        _subSkill.Ctrl.modelEntity.PlaySkill((int)AnimeIndex.Skill);
        _endPoint = _subSkill.SkillTarget.TargerPos;
        // The owner is turned to face the landing point before the jump is set up.
        _subSkill.Ctrl.SelfTrans.LookAt(_endPoint);
        // OnStart fires only after SetDelay has elapsed, so the buffs cover the airborne part of
        // the jump and not the wait before it.
        _subSkill.Ctrl.SelfTrans.DOJump(_endPoint, _height, 1, _jumpDuration).SetEase(Ease.Linear).SetDelay(_delay).OnStart(() => 
        {
            SkillEffect m_Effect = new SkillEffect()
            {
                skillId = _subSkill.Ctrl.OwnerID + "_" + ((int)SkillEffectType.Invincible),
                buffTarget = SkillEffect.BuffTargetType.Atker,
                effectType = SkillEffectType.Invincible,
                effectInterval = -1f,
                effectTime = -1f,
                buffProbability = 100,
                FxName = string.Empty,
                SuperpositionMax = 1,
            };
            SkillEffect m_Effect2 = new SkillEffect()
            {
                skillId = _subSkill.Ctrl.OwnerID + "_" + ((int)SkillEffectType.IgnoreCheckDis),
                buffTarget = SkillEffect.BuffTargetType.Atker,
                effectType = SkillEffectType.IgnoreCheckDis,
                effectInterval = -1f,
                effectTime = -1f,
                buffProbability = 100,
                FxName = string.Empty,
                SuperpositionMax = 1,
            };
            // Each buff is sent under its owner ID, an underscore and its effect type number,
            // which is the same string as its skillId.
            _subSkill.Ctrl.RPC_BuffAdd(_subSkill.Ctrl.OwnerID + "_" + ((int)m_Effect.effectType), m_Effect);
            _subSkill.Ctrl.RPC_BuffAdd(_subSkill.Ctrl.OwnerID + "_" + ((int)m_Effect2.effectType), m_Effect2);
        }) .OnComplete(End);
        
    }

    public override void End()
    {
        base.End();
        _subSkill.Ctrl.modelEntity.PlaySkill((int)AnimeIndex.SkillIdle);
        // Buffs are removed by type rather than by key, so any other buff of these types on the
        // owner is removed too.
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.Invincible);
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.IgnoreCheckDis);
        // The timer takes milliseconds, so an interruptTime of 0.25 delays the broadcast by 250
        // ms.
        TimerSystem.Inst.AddModeTimer((int)(interruptTime * 1000), new Callback(() => { SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, false); }), true);
    }
}
