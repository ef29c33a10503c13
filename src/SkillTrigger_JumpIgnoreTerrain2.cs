/*
 * Leaps the owner to the sub-skill's target point after a delay, using a DOTween jump of a set
 * height and duration, and adds invincibility and ignore-check-distance buffs through RPC once the
 * tween starts. When the tween completes, End removes both buffs by type and broadcasts the
 * trigger change with false straight away. It plays no skill or idle animation.
 */
using UnityEngine;
using DG.Tweening;

public class SkillTrigger_JumpIgnoreTerrain2 : SkillTrigger.SkillTriggerBase
{

    float _delay = 0.5f;

    float _height = 1.0f;

    float _jumpDuration = 0.7f;

    Vector3 _endPoint;

    public SkillTrigger_JumpIgnoreTerrain2(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, float delay, float duration, float jumpHeight) : base(index, subSkillBase, condition)
    {
        _delay = delay;
        _height = jumpHeight;
        _jumpDuration = duration;
    }

    public override void Start()
    {
        base.Start();
        // Movement is stopped and the owner turned toward the target before the tween, so the jump
        // starts from a still owner that already faces the target.
        _subSkill.Ctrl.MoveComponent.Stop();
        _endPoint = _subSkill.SkillTarget.TargerPos;
        _subSkill.Ctrl.SelfTrans.LookAt(_endPoint);
        // SetDelay holds back both the motion and OnStart, so the buffs begin only when the jump
        // itself begins.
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
            // Each buff is keyed as owner ID, underscore and effect type number, matching its
            // skillId.
            _subSkill.Ctrl.RPC_BuffAdd(_subSkill.Ctrl.OwnerID + "_" + ((int)m_Effect.effectType), m_Effect);
            _subSkill.Ctrl.RPC_BuffAdd(_subSkill.Ctrl.OwnerID + "_" + ((int)m_Effect2.effectType), m_Effect2);
        }).OnComplete(End);
    }

    public override void End()
    {
        base.End();
        // Removal goes by type, so any other buff of these two types on the owner is cleared as
        // well.
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.Invincible);
        _subSkill.Ctrl.BuffManager.RemoveBuffByType(SkillEffectType.IgnoreCheckDis);
        SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, false);
    }
}
