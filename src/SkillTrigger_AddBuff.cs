/*
 * Applies a fixed list of SkillEffects as buffs in a single step: Start adds them and ends the
 * trigger immediately. For each effect, AddBuffs picks the caster or the sub-skill's target
 * character, rolls buffProbability as a percentage, and sends the effect stamped with the caster's
 * id through RPC_BuffAdd. Each applied effect is recorded together with its character in _added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加 buff：buffTarget 为 Atker 的加给释放者，Beattacker 的加给技能目标（SkillTarget.TargetId 的角色）；
/// isSelf 时都加给释放者。buff id 为效果的 skillId，没有时为 "来源_类型"
/// </summary>
public class SkillTrigger_AddBuff : SkillTrigger.SkillTriggerBase
{
    protected IList<SkillEffect> _effects;
    protected bool _isSelf;
    /// <summary>
    /// 加上的 buff：角色、buff id、类型
    /// </summary>
    protected List<KeyValuePair<CharacterBaseCtrl, SkillEffect>> _added = new List<KeyValuePair<CharacterBaseCtrl, SkillEffect>>();

    public SkillTrigger_AddBuff(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, IList<SkillEffect> effects, bool isSelf = false) : base(index, skillBase, condition)
    {
        // A null list is treated as having no effects.
        _effects = effects ?? new SkillEffect[0];
        _isSelf = isSelf;
    }

    public override void Start()
    {
        base.Start();
        AddBuffs();
        End();
    }

    protected void AddBuffs()
    {
        // Reset on each call, so _added holds only the latest application.
        _added.Clear();
        CharacterBaseCtrl self = _subSkill.Ctrl;
        // Without a SkillTarget, or when the id matches no character, Beattacker effects are
        // skipped.
        CharacterBaseCtrl target = _subSkill.SkillTarget != null ? RoomDataManager.instance.GetPlayerCtrl(_subSkill.SkillTarget.TargetId) : null;
        for (int i = 0; i < _effects.Count; i++)
        {
            CharacterBaseCtrl ctrl = _isSelf || _effects[i].buffTarget == SkillEffect.BuffTargetType.Atker ? self : target;
            // Unity's integer Random.Range(0, 100) returns 0 to 99, so a buffProbability of 30
            // passes on rolls 0 to 29 (30%), 100 always passes, and 0 never does.
            if (ctrl == null || ctrl.HasDead || _effects[i].buffProbability <= Random.Range(0, 100))
            {
                continue;
            }
            SkillEffect effect = _effects[i].CopyFrom();
            // Set on the object returned by CopyFrom, before GetBuffId reads it.
            effect.shoterID = self.OwnerID;
            ctrl.RPC_BuffAdd(GetBuffId(effect), effect);
            _added.Add(new KeyValuePair<CharacterBaseCtrl, SkillEffect>(ctrl, effect));
        }
    }

    protected static string GetBuffId(SkillEffect effect)
    {
        // Without a skillId, the id is built from the caster and type; for example, a Dot from
        // caster p1 gives "p1_14".
        return string.IsNullOrEmpty(effect.skillId) ? effect.shoterID + "_" + (int)effect.effectType : effect.skillId;
    }
}
