/*
 * Assembles and runs one cast. A SkillConfigBase_Abs subclass builds a SkillMain from the
 * sub-skills returned by its GetFirstSkillBase. SkillMain.Start stamps the caster's target onto
 * those sub-skills and starts them, OnUpdate ticks the running ones and marks the cast ended once
 * nothing it waits for is left, and ShutDown finishes everything at once. SkillMain_Summon keeps
 * parallel lists of living summons in step with room death events, while the entity classes and
 * PassiveSkillConfig record what a character has learned and which passive conditions apply.
 */
using System.Collections.Generic;
using SkillTrigger;
using UnityEngine;

namespace SkillTrigger
{
    /// <summary>
    /// 技能配置：构造时 InitConfig 登记自己，GetFirstSkillBase 给出释放时的子技能
    /// </summary>
    public abstract class SkillConfigBase_Abs
    {
        protected string _id;
        protected RuneSkillData _dt;

        public SkillConfigBase_Abs()
        {
            // Called from the base constructor, so it runs before the subclass constructor body;
            // only values from field initializers, or values assigned inside InitConfig itself,
            // are available at that point.
            InitConfig();
        }

        public abstract void InitConfig();

        public abstract List<SubSkillBase> GetFirstSkillBase(CharacterBaseCtrl ctrl);

        /// <summary>
        /// 房间里没有 ownerId 的角色时返回 null
        /// </summary>
        public virtual SkillMain GetSkillMain(string ownerId)
        {
            CharacterBaseCtrl ctrl = RoomDataManager.instance.GetGamePlayer(ownerId);
            if (ctrl == null)
            {
                return null;
            }
            SkillMain main = new SkillMain();
            // Reads _dt.SkillId, so InitConfig must have assigned _dt before any main is
            // requested.
            main.Init(ctrl, _dt.SkillId, GetFirstSkillBase(ctrl));
            return main;
        }
    }
}

/// <summary>
/// 一次释放的技能：开始时启动第一组子技能，等待的子技能都结束后技能结束
/// </summary>
public class SkillMain
{
    protected CharacterBaseCtrl _ctrl;
    protected string _skillId;
    protected List<SubSkillBase> _firstSkills = new List<SubSkillBase>();
    protected List<SubSkillBase> _running = new List<SubSkillBase>();
    protected List<SubSkillBase> _waiting = new List<SubSkillBase>();
    protected bool _isEnd;

    /// <summary>
    /// 作为被动技能释放
    /// </summary>
    public bool IsPassive;

    public string SkillId
    {
        get { return _skillId; }
    }

    public CharacterBaseCtrl Ctrl
    {
        get { return _ctrl; }
    }

    public bool IsEnd
    {
        get { return _isEnd; }
    }

    public void Init(CharacterBaseCtrl ctrl, string skillId, List<SubSkillBase> firstSkills)
    {
        _ctrl = ctrl;
        _skillId = skillId;
        _firstSkills = firstSkills;
    }

    /// <summary>
    /// 目标给出时，写入每个子技能的目标（id、起点和目标点）
    /// </summary>
    public virtual void Start(SkillTarget target)
    {
        for (int i = 0; i < _firstSkills.Count; i++)
        {
            SubSkillBase sub = _firstSkills[i];
            // When the sub-skill already has a target, it keeps its own object and only its
            // StartEuler is offset; for example, a sub-skill at 30 degrees with a cast yaw of 90
            // ends up at 120.
            if (target != null && sub.SkillTarget != null)
            {
                // 子技能自己的方向是相对技能方向的偏转
                sub.SkillTarget.StartEuler += target.StartEuler;
                sub.SkillTarget.TargetId = target.TargetId;
                sub.SkillTarget.StartPos = target.StartPos;
                sub.SkillTarget.TargerPos = target.TargerPos;
            }
            else if (sub.SkillTarget == null)
            {
                // A sub-skill without a target takes the cast's target object directly, which may
                // be null.
                sub.SetSkillTarget(target);
            }
        }
        // All targets are written before any sub-skill starts, so every sub-skill sees its final
        // target in Start.
        for (int i = 0; i < _firstSkills.Count; i++)
        {
            StartSubSkill(_firstSkills[i]);
        }
    }

    /// <summary>
    /// waitFor 为 false 的子技能不拖住技能结束
    /// </summary>
    public void StartSubSkill(SubSkillBase sub, bool waitFor = true)
    {
        // Added before Start so that it is ticked from the next OnUpdate.
        _running.Add(sub);
        if (waitFor)
        {
            _waiting.Add(sub);
        }
        sub.Start(this);
    }

    public virtual void OnUpdate()
    {
        // Ticks a copy because a sub-skill's OnUpdate may call StartSubSkill and add to _running.
        SubSkillBase[] running = _running.ToArray();
        for (int i = 0; i < running.Length; i++)
        {
            running[i].OnUpdate();
        }
        _running.RemoveAll(s => s.IsFinished);
        _waiting.RemoveAll(s => s.IsFinished);
        // Only _waiting decides the end; for example, a cast with an empty first-skill list ends
        // on its first OnUpdate.
        if (_waiting.Count == 0)
        {
            _isEnd = true;
        }
    }

    /// <summary>
    /// 打断：结束所有子技能，不再接下一段
    /// </summary>
    public void ShutDown()
    {
        // Works on a copy and clears both lists first, so StartSubSkill calls made while
        // sub-skills finish do not affect this loop.
        SubSkillBase[] running = _running.ToArray();
        _running.Clear();
        _waiting.Clear();
        for (int i = 0; i < running.Length; i++)
        {
            running[i].Finish(false);
        }
        _isEnd = true;
    }
}

/// <summary>
/// 召唤技能：记录活着的召唤物，召唤物死亡时移出
/// </summary>
public class SkillMain_Summon : SkillMain
{
    public List<string> liveList = new List<string>();
    public List<string> livePlayerIdList = new List<string>();
    private bool _listening;

    public int nowSummonCount
    {
        get { return livePlayerIdList.Count; }
    }

    public void SummonInit(CharacterBaseCtrl ctrl, string skillId, List<SubSkillBase> firstSkills, List<string> live, List<string> livePlayerIds, bool isPassive)
    {
        Init(ctrl, skillId, firstSkills);
        liveList = live;
        livePlayerIdList = livePlayerIds;
    }

    public void AddListener()
    {
        if (!_listening)
        {
            _listening = true;
            // The _listening flag stops OnDied from being registered twice; Clear must be called
            // to release it.
            RoomDataManager.instance.Notify.add<string>(RoomProtocal.UpdatePlayer_Died, OnDied);
        }
    }

    public void Clear()
    {
        if (_listening)
        {
            _listening = false;
            RoomDataManager.instance.Notify.release<string>(RoomProtocal.UpdatePlayer_Died, OnDied);
        }
    }

    /// <summary>
    /// 记录一个召唤物（monsterId 为它的怪物 id）
    /// </summary>
    public void AddSummon(string ownerId, string monsterId)
    {
        // Both lists grow together so that an index refers to the same summon in each; OnDied
        // relies on this.
        livePlayerIdList.Add(ownerId);
        liveList.Add(monsterId);
    }

    private void OnDied(string ownerId)
    {
        // Ids not being tracked are ignored, and only the first occurrence of a duplicate id is
        // removed.
        int index = livePlayerIdList.IndexOf(ownerId);
        if (index >= 0)
        {
            livePlayerIdList.RemoveAt(index);
            liveList.RemoveAt(index);
        }
    }

    /// <summary>
    /// 从 ids（"a|b|c"）里随机一个，尽量不和活着的召唤物重复
    /// </summary>
    public int GetRandomMonsterID(string ids)
    {
        // For example, with "3|5|7" and "5" alive, the pool becomes {3, 7}; if all three are
        // alive, the full list is used again.
        List<int> pool = new List<int>(ValueParseTool.ToInts(ids, '|'));
        pool.RemoveAll(id => liveList.Contains(id.ToString()));
        if (pool.Count == 0)
        {
            pool.AddRange(ValueParseTool.ToInts(ids, '|'));
        }
        return pool[RandomTool.Range(0, pool.Count)];
    }
}

/// <summary>
/// 角色学会的技能
/// </summary>
public class SkillEntityBase
{
    public string SkillId;
    public RuneSkillData RuneSkillData;
    public SkillMain SkillMain;
    /// <summary>
    /// 冷却结束的时间（Time.time）
    /// </summary>
    public float CdEndTime;

    public bool InCD
    {
        // For example, with CdEndTime 15 the skill is in cooldown until Time.time reaches 15, and
        // a CdEndTime of 0 means it is ready from the start.
        get { return Time.time < CdEndTime; }
    }
}

/// <summary>
/// 主动技能：NeedAI 时由角色自动释放
/// </summary>
public class SkillEntity : SkillEntityBase
{
    public bool NeedAI;
}

/// <summary>
/// 被动技能：满足 ConfigItem 的条件时释放
/// </summary>
public class SkillEntity_Passive : SkillEntityBase
{
    public PassiveSkillConfig.PassiveConfigItem ConfigItem;
}

/// <summary>
/// 被动技能表：技能 id 到触发条件
/// </summary>
public class PassiveSkillConfig
{
    public class PassiveConfigItem
    {
        public ConditionType Type;
        public SkillTriggerConditionBase Condition;
        public string SkillId;
        /// <summary>
        /// 为 true 时每次满足条件都释放，否则只释放一次
        /// </summary>
        public bool Repeat;

        public PassiveConfigItem(ConditionType type, SkillTriggerConditionBase condition, string skillId, bool repeat)
        {
            Type = type;
            Condition = condition;
            SkillId = skillId;
            Repeat = repeat;
        }
    }

    /// <summary>
    /// Filled by the constructors called in Init, so Get returns null for every id until Init has
    /// run.
    /// </summary>
    public Dictionary<string, PassiveConfigItem> Dic = new Dictionary<string, PassiveConfigItem>();

    /// <summary>
    /// 登记被动技能的配置（构造时各自加入 Dic）
    /// </summary>
    public void Init()
    {
        // The created objects are not kept; each one registers itself during construction.
        new Passive_100053();
        new Passive_100054();
        new Passive_100055();
        new Passive_100056();
        new Passive_100057();
        new Passive_100058();
        new Passive_100059();
        new Passive_100060();
        new Passive_100061();
        new Passive_300009();
        new Passive_300010();
        new Passive_300011();
        new Passive_300012();
        new SkillConfig_BuffAttach();
        new SkillConfig_BuffDrop();
        new SkillConfig_SiWangFenLie();
    }

    public PassiveConfigItem Get(string skillId)
    {
        PassiveConfigItem item;
        // An unknown id leaves item null, which SkillComponent_Normal uses to treat the skill as
        // active instead of passive.
        Dic.TryGetValue(skillId, out item);
        return item;
    }
}

public static class SkillConfigTools
{
    /// <summary>
    /// 属性类被动：一个子技能，把技能的功能 buff 加给释放者
    /// </summary>
    public static List<SubSkillBase> NormalPassiveProperty(RuneSkillData dt, CharacterBaseCtrl ctrl)
    {
        List<SubSkillBase> list = new List<SubSkillBase>();
        SubSkillBase sub = new SubSkillBase();
        sub.Init(ctrl, dt.SkillId, dt.SkillId + "_1");
        sub.SetUseLimits(SubSkillBase.UseLimits.None);
        sub.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, ctrl.OwnerID, SkillTargetEnum.Self_35, false));
        SkillEffect[] effects = dt.Buff.FunctionBuffs.ToArray();
        // For example, skill 100053 with a Dot effect gets the buff id "100053_14".
        for (int i = 0; i < effects.Length; i++)
        {
            // 每个被动的 buff 按技能和类型区分，不与别的被动同 id
            effects[i].skillId = dt.SkillId + "_" + (int)effects[i].effectType;
        }
        // The target id is the caster's own OwnerID, so SkillTrigger_AddBuff resolves both Atker
        // and Beattacker effects to the caster.
        sub.SetTriggers(new SkillTrigger_AddBuff(1, sub, new SkillTriggerCondition_Time(0), effects));
        sub.SkillPerf = new SkillPerfBase(sub);
        list.Add(sub);
        return list;
    }
}
