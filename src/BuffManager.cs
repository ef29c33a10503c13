/*
 * Manages a character's buffs: it builds the right buff class for each effect type, stacks
 * repeats, and ticks every buff each frame. Property buffs put a BufferAddition into the owner's
 * TotalAddition, whose field-by-field sum feeds stats such as MoveSpeed and Attack. AddBuff first
 * drops debuffs when the owner is immune. It then merges a repeated id into the existing buff, and
 * otherwise creates, initialises, stores and starts a new buff in that order.
 */
using System.Collections.Generic;
using SkillTrigger.Buff;
using UnityEngine;

/// <summary>
/// 属性加成：各项为百分比（0.2 即 +20%）或数值
/// </summary>
public class BufferAddition
{
    public float AddAttack;
    public float PlayerHpPer;
    public float PlayerSpeedPer;
    public float GoldPer;
    public float MissionCompleteRecoverHpPer;
    public float BeDamageInCreaseValue;
    public float DamageReductionValue;
    public float KnifeRadius_1;
    public float KnifeRadius_2;
    public float KnifeSpeed_1;

    /// <summary>
    /// The operator returns a new object with every field summed and leaves both operands
    /// unchanged, so x += y points x at a new instance.
    /// </summary>
    public static BufferAddition operator +(BufferAddition a, BufferAddition b)
    {
        return new BufferAddition
        {
            AddAttack = a.AddAttack + b.AddAttack,
            PlayerHpPer = a.PlayerHpPer + b.PlayerHpPer,
            PlayerSpeedPer = a.PlayerSpeedPer + b.PlayerSpeedPer,
            GoldPer = a.GoldPer + b.GoldPer,
            MissionCompleteRecoverHpPer = a.MissionCompleteRecoverHpPer + b.MissionCompleteRecoverHpPer,
            BeDamageInCreaseValue = a.BeDamageInCreaseValue + b.BeDamageInCreaseValue,
            DamageReductionValue = a.DamageReductionValue + b.DamageReductionValue,
            KnifeRadius_1 = a.KnifeRadius_1 + b.KnifeRadius_1,
            KnifeRadius_2 = a.KnifeRadius_2 + b.KnifeRadius_2,
            KnifeSpeed_1 = a.KnifeSpeed_1 + b.KnifeSpeed_1,
        };
    }
}

/// <summary>
/// 角色身上所有加成的总和
/// </summary>
public class TotalAddition
{
    private List<BufferAddition> _list = new List<BufferAddition>();

    /// <summary>
    /// Refresh replaces Add with a new object, so a reference read earlier keeps the old totals.
    /// </summary>
    public BufferAddition Add { get; private set; } = new BufferAddition();

    public void AddProperty(BufferAddition addition)
    {
        _list.Add(addition);
        Refresh();
    }

    /// <summary>
    /// refresh 为 false 时只移除，总和在下次加入时再算
    /// </summary>
    public void RemoveProperty(BufferAddition addition, bool refresh)
    {
        // Removal is by reference, so callers must pass the exact instance they added. When the
        // same instance was added twice, only one copy is removed.
        _list.Remove(addition);
        if (refresh)
        {
            Refresh();
        }
    }

    /// <summary>
    /// The sum is rebuilt from zero each time. For example, entries with PlayerSpeedPer 0.2 and
    /// -0.1 give 0.1, up to float rounding.
    /// </summary>
    private void Refresh()
    {
        BufferAddition sum = new BufferAddition();
        for (int i = 0; i < _list.Count; i++)
        {
            sum = sum + _list[i];
        }
        Add = sum;
    }
}

/// <summary>
/// buff 管理：按效果类型建立 buff，同 id 叠层，每帧计时
/// </summary>
public class BuffManager
{
    private CharacterBaseCtrl _owner;
    private List<BuffBase> _buffs = new List<BuffBase>();

    /// <summary>
    /// 限制行动的 buff
    /// </summary>
    private static readonly SkillEffectType[] ControlTypes =
    {
        SkillEffectType.Stun, SkillEffectType.Freeze, SkillEffectType.Fear, SkillEffectType.Imprison,
        SkillEffectType.Tornado, SkillEffectType.Vacuum, SkillEffectType.BecomeChicken, SkillEffectType.BecomeSheep,
    };

    /// <summary>
    /// 免疫减益时挡掉的 buff
    /// </summary>
    private static readonly SkillEffectType[] DeBuffTypes =
    {
        SkillEffectType.Stun, SkillEffectType.Freeze, SkillEffectType.Fear, SkillEffectType.Imprison,
        SkillEffectType.Tornado, SkillEffectType.Vacuum, SkillEffectType.SpeedDown, SkillEffectType.SpeedReduce,
        SkillEffectType.Dot, SkillEffectType.PoisonDot, SkillEffectType.PoisonDot_SSS, SkillEffectType.ForceShove,
    };

    public BuffManager(CharacterBaseCtrl owner)
    {
        _owner = owner;
    }

    public void AddBuff(string id, SkillEffect info)
    {
        // ForceAdd skips the immunity check. Immunity blocks only the types in DeBuffTypes, so
        // BecomeChicken, for example, still gets through.
        if (!info.ForceAdd && HaveBuff(SkillEffectType.ImmuneDeBuff) && System.Array.IndexOf(DeBuffTypes, info.effectType) >= 0)
        {
            return;
        }
        // SkillEffectSelfCheck builds ids from the shooter and the effect type, so the same source
        // and type stacks on one buff. When IgnoreSuperposition is set, a repeat changes nothing,
        // not even the timer.
        BuffBase buff = _buffs.Find(b => b.Id == id);
        if (buff != null)
        {
            if (!buff.IgnoreSuperposition)
            {
                buff.RefreshSuperposition();
            }
            return;
        }
        // Init runs before the buff joins the list and StartLogic runs after, so StartLogic sees
        // the owner and info already set and can be found through HaveBuff.
        buff = Create(info.effectType);
        buff.Init(_owner, id, info);
        _buffs.Add(buff);
        buff.StartLogic();
    }

    /// <summary>
    /// Dot and PoisonDot share BuffDot, SpeedDown and SpeedReduce both give a negative BuffSpeed,
    /// and any type without a case gets a plain BuffBase.
    /// </summary>
    private static BuffBase Create(SkillEffectType type)
    {
        switch (type)
        {
            case SkillEffectType.AddActiveSkill: return new BuffAddActiveSkill();
            case SkillEffectType.AddPassiveSkill: return new BuffAddPassiveSkill();
            case SkillEffectType.AddAttack: return new BuffAddAttack();
            case SkillEffectType.AddHeartCount: return new BuffAddHeartCount();
            case SkillEffectType.AddWeapon_1: return new BuffAddWeapon_1();
            case SkillEffectType.AddWeapon_2: return new BuffAddWeapon_2();
            case SkillEffectType.BeDamageInCrease: return new BuffBeDamageInCrease();
            case SkillEffectType.BecomeChicken: return new BuffBecomeChicken();
            case SkillEffectType.BecomeSheep: return new BuffBecomeSheep();
            case SkillEffectType.BloodRage: return new BuffBloodRage();
            case SkillEffectType.DamageReduction: return new BuffDamageReduction();
            case SkillEffectType.DelayDamage: return new BuffDelayDamage();
            case SkillEffectType.Dot:
            case SkillEffectType.PoisonDot: return new BuffDot();
            case SkillEffectType.PoisonDot_SSS: return new BuffDot_SSS();
            case SkillEffectType.SpeedUp: return new BuffSpeed(1);
            case SkillEffectType.SpeedDown:
            case SkillEffectType.SpeedReduce: return new BuffSpeed(-1);
            default: return new BuffBase();
        }
    }

    public void OnUpdate()
    {
        // The loop runs over a copy because UpdateLogic may end a buff and remove it from _buffs
        // during the loop.
        BuffBase[] buffs = _buffs.ToArray();
        for (int i = 0; i < buffs.Length; i++)
        {
            buffs[i].UpdateLogic();
        }
    }

    public void RemoveBuff(BuffBase buff)
    {
        _buffs.Remove(buff);
    }

    public void RemoveBuffByType(SkillEffectType type)
    {
        // FindAll returns a separate list, so Finish can change _buffs while this loop runs.
        foreach (BuffBase buff in _buffs.FindAll(b => b.Info.effectType == type))
        {
            buff.Finish();
        }
    }

    public void RemoveAllBuff()
    {
        // The loop runs over a copy for the same reason, and Clear afterwards drops any buff whose
        // Finish left it in the list.
        foreach (BuffBase buff in _buffs.ToArray())
        {
            buff.Finish();
        }
        _buffs.Clear();
    }

    public bool HaveBuff(SkillEffectType type)
    {
        return _buffs.Exists(b => b.Info.effectType == type);
    }

    public BuffBase GetBuff(SkillEffectType type)
    {
        return _buffs.Find(b => b.Info.effectType == type);
    }

    /// <summary>
    /// 被眩晕、冰冻等控制时不能放技能
    /// </summary>
    public bool IsControlled()
    {
        // A character counts as controlled when any of its buffs has a type listed in
        // ControlTypes.
        return _buffs.Exists(b => System.Array.IndexOf(ControlTypes, b.Info.effectType) >= 0);
    }
}

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 属性 buff：开始时把 _addition 加到角色，叠层时再加一份 _additionOnce，结束时移除
    /// </summary>
    public class BuffPropertyBase : BuffBase
    {
        /// <summary>
        /// _addition is the total currently applied to the owner.
        /// </summary>
        protected BufferAddition _addition = new BufferAddition();
        /// <summary>
        /// _additionOnce is the amount added for each extra stack.
        /// </summary>
        protected BufferAddition _additionOnce = new BufferAddition();

        public override void StartLogic()
        {
            base.StartLogic();
            _owner.TotalAddition.AddProperty(_addition);
            _owner.Base_RefreshState(false);
        }

        public override void RefreshSuperposition()
        {
            // For example, with effect value 0.1, each accepted stack adds another 0.1 to
            // PlayerSpeedPer (0.2, then 0.3). Once the count reaches SuperpositionMax, only the
            // timer is refreshed.
            if (_curSuperpositionCount < Info.SuperpositionMax)
            {
                _curSuperpositionCount++;
                // The old object must be removed before += creates a new one, because removal
                // matches by reference; the re-add that follows recomputes the total.
                _owner.TotalAddition.RemoveProperty(_addition, false);
                _addition += _additionOnce;
                _owner.TotalAddition.AddProperty(_addition);
                _owner.Base_RefreshState(false);
            }
            RefreshTime();
        }

        public override void Finish()
        {
            // Refresh is true here so the total drops at once, before the state refresh reads it.
            _owner.TotalAddition.RemoveProperty(_addition, true);
            _owner.Base_RefreshState(false);
            base.Finish();
        }
    }

    /// <summary>
    /// 加速（sign 1）或减速（sign -1）：移动速度加 sign × effectValue
    /// </summary>
    public class BuffSpeed : BuffPropertyBase
    {
        private int _sign;

        public BuffSpeed(int sign)
        {
            _sign = sign;
        }

        public override void StartLogic()
        {
            // Both values are set before base.StartLogic, which applies _addition. For example,
            // sign -1 with value 0.3 gives PlayerSpeedPer -0.3, so a MoveSpeed of 5 becomes 3.5.
            _addition = new BufferAddition { PlayerSpeedPer = _sign * _buffValue };
            _additionOnce = new BufferAddition { PlayerSpeedPer = _sign * _buffValue };
            base.StartLogic();
        }
    }
}
