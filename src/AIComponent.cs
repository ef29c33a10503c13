/*
 * Turns rows of the "AI" table into condition objects and uses them to decide when a character may
 * cast and whom it chases. AiComponent makes each row's Condition class name into a ConditionBase
 * subclass, passing the row's Param to it. It lets the skill component cast only while a mission
 * is running and every condition passes. Each frame it steers a chasing character toward an enemy
 * target, through AIPathComponent when the character has one and through MoveComponent otherwise.
 * WponComponent reads the saved equipment to add attack and health to the player and to record
 * soul triggers, and it keeps the type 1 effect skills so they can be recognised later.
 */
using System;
using System.Collections.Generic;
using AI;
using UnityEngine;

namespace AI
{
    /// <summary>
    /// 怪物 AI 的条件：满足时怪物才放技能
    /// </summary>
    public abstract class ConditionBase
    {
        protected string _param;

        /// <summary>
        /// Every subclass needs a constructor that takes a single string, because AiComponent
        /// builds each one through Activator with the row's Param as its only argument.
        /// </summary>
        public ConditionBase(string param)
        {
            _param = param;
        }

        public abstract bool CheckCondition(CharacterBaseCtrl ctrl);
    }

    /// <summary>
    /// 战斗状态
    /// </summary>
    public enum AIFightState
    {
        Idle,
        Fight,
    }
}

/// <summary>
/// AI 表：条件类名和参数
/// </summary>
[Serializable]
public class AIData
{
    public int Id;
    public string Condition;
    public string Param;
}

public class RefAIList : BaseRefDataSingleton<RefAIList, AIData>
{
    protected override string AssetPath
    {
        get { return "AI"; }
    }

    /// <summary>
    /// This is a linear search over the loaded rows; it returns null when no row has the id, and
    /// the first row when ids repeat.
    /// </summary>
    public AIData Get(int id)
    {
        return refList.Find(a => a.Id == id);
    }
}

/// <summary>
/// 角色的 AI：任务进行中追最近的敌人（主角不自动走），AI 条件都满足时允许放技能
/// </summary>
public class AiComponent : IComponent
{
    public bool Pause;
    private CharacterBaseCtrl _ctrl;
    private bool _chase;
    private List<ConditionBase> _conditions = new List<ConditionBase>();

    /// <summary>
    /// Ids are parsed and looked up in order, and an id is skipped when its row is missing or its
    /// Condition name resolves to no type. An empty aiIds array therefore leaves no conditions, and
    /// CanUseSkill then depends only on Fighting.
    /// </summary>
    public AiComponent(CharacterBaseCtrl ctrl, string[] aiIds, bool chase)
    {
        _ctrl = ctrl;
        _chase = chase;
        for (int i = 0; i < aiIds.Length; i++)
        {
            AIData data = RefAIList.Instance.Get(ValueParseTool.ToInt(aiIds[i]));
            Type type = data != null ? Type.GetType(data.Condition) : null;
            if (type != null)
            {
                _conditions.Add((ConditionBase)Activator.CreateInstance(type, data.Param));
            }
        }
    }

    /// <summary>
    /// A missing manager or mode counts as not fighting, as do Pause, death, and any mode state
    /// other than MissionStart.
    /// </summary>
    private bool Fighting
    {
        get
        {
            return !Pause && !_ctrl.HasDead && GameModeManager.Instance != null && GameModeManager.Instance.GameMode != null
                && GameModeManager.Instance.GameMode.CurModeState == GameModeBase.ModeState.MissionStart;
        }
    }

    /// <summary>
    /// 技能组件放技能前问 AI
    /// </summary>
    public bool CanUseSkill()
    {
        // With no mode manager at all, only Pause decides; neither the mission state nor the
        // conditions are checked.
        if (GameModeManager.Instance == null)
        {
            return !Pause;
        }
        if (!Fighting)
        {
            return false;
        }
        // The conditions are combined with AND in list order, and checking stops at the first one
        // that fails.
        for (int i = 0; i < _conditions.Count; i++)
        {
            if (!_conditions[i].CheckCondition(_ctrl))
            {
                return false;
            }
        }
        return true;
    }

    public void OnUpdate()
    {
        // 放主动技能时不追：冲锋一类的技能自己移动
        bool chase = _chase && Fighting && !_ctrl.SkillComponent.RunningList.Exists(s => !s.IsPassiveSkill);
        // target stays null whenever chasing is off, so the code below stops the agent and moves
        // nothing.
        CharacterBaseCtrl target = chase ? SkillTools.GetSkillTarget_MinDis(_ctrl, SkillTargetEnum.Enemy, false, 999f, false) : null;
        AIPathComponent agent = _ctrl.GetComponent<AIPathComponent>();
        if (agent != null)
        {
            // The agent is stopped on every frame without a target, so it does not keep walking
            // toward an old destination.
            agent.isStopped = target == null;
        }
        if (target == null)
        {
            return;
        }
        // 追到两者的身体（碰撞体）相接处停下：命中按碰撞体算，身体中部的近战特效够得着这里的目标
        float stopDis = ((CapsuleCollider)_ctrl.CtrlController).radius + ((CapsuleCollider)target.CtrlController).radius;
        if (agent != null)
        {
            // 有寻路组件时沿路径绕开障碍追过去
            agent.endReachedDistance = stopDis;
            agent.destination = target.SelfTrans.position;
        }
        else
        {
            _ctrl.MoveComponent.Move(target.SelfTrans.position, stopDis, null);
        }
    }

    /// <summary>
    /// Once cleared, CanUseSkill passes whenever Fighting is true.
    /// </summary>
    public void Clear()
    {
        _conditions.Clear();
    }
}

/// <summary>
/// 网络同步（单机时没有可同步的对象）
/// </summary>
public class NetSyncBase
{
    private EventNotifyBase<ushort> _notify;
    private CharacterBaseCtrl _ctrl;

    public NetSyncBase(EventNotifyBase<ushort> notify, CharacterBaseCtrl ctrl)
    {
        _notify = notify;
        _ctrl = ctrl;
    }
}

/// <summary>
/// 装备之魂的触发：死亡时仍有效的效果记入存档
/// </summary>
public class EquipEffectTrigger
{
    public EquipType EquipType;
    public int Type;
    public int TriggerCount;

    /// <summary>
    /// 被动技能类（Type 1）死亡后仍然有效
    /// </summary>
    public bool IsEffectiveOnDeath()
    {
        return Type == 1;
    }
}

/// <summary>
/// 武器：装备的装备之魂，以及武器技能
/// </summary>
public class WponComponent
{
    public List<EquipEffectTrigger> effectTriggers = new List<EquipEffectTrigger>();
    private List<string> _skills = new List<string>();

    /// <summary>
    /// 读存档里装备的装备：攻击和生命加给主角，装备之魂记为触发，技能类的加给主角
    /// </summary>
    public void Init(PlayerCtrl player)
    {
        // equips maps a slot to an item key, and equipData maps that key to an item object holding
        // EquipId. A slot is skipped when its item is null or its EquipId has no table row.
        JsonValue equips = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips);
        JsonValue equipData = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquipData);
        foreach (string slot in equips.GetKeys())
        {
            JsonValue item = equipData.Get(equips.Get(slot).GetString());
            EquipData data = item.IsNull() ? null : RefEquipList.Instance.Get(item.Get("EquipId").GetInt());
            if (data == null)
            {
                continue;
            }
            EquipInfo info = new EquipInfo(item, data);
            // MaxHealth is raised before Base_AddBlood so the heal is not clamped to the old
            // maximum. For example, 100 of 100 health with info.Hp 20 becomes 120 of 120.
            player.ppData.Attack += info.Attack;
            player.MaxHealth += info.Hp;
            player.Base_AddBlood(info.Hp, false);
            if (string.IsNullOrEmpty(data.Effects))
            {
                continue;
            }
            foreach (int id in ValueParseTool.ToInts(data.Effects, '|'))
            {
                EquipEffectData effect = RefEquipEffectList.Instance.Get(id);
                if (effect == null)
                {
                    continue;
                }
                // Each valid effect id adds its own trigger with TriggerCount 1, so an item with
                // three valid effects adds three triggers.
                effectTriggers.Add(new EquipEffectTrigger { EquipType = data.EquipType, Type = effect.Type, TriggerCount = 1 });
                if (effect.Type == 1)
                {
                    // Only type 1 effects go into _skills. ResumeOfflineData checks this list
                    // through IsWponSkill so it does not add those skills a second time.
                    _skills.Add(effect.Value);
                    player.SkillComponent.AddSkill(effect.Value, true);
                }
            }
        }
    }

    public bool IsWponSkill(string skillId)
    {
        return _skills.Contains(skillId);
    }
}
