/*
 * Rows read from config tables and save data for endless waves, game events and talent levels. The
 * Ref list classes inherit a loaded refList from BaseRefDataSingleton and expose lookups by ID.
 * RefGameEventList also draws a weighted random event for a chapter. BasePrefData wraps a per-type
 * PlayerPrefs JSON string and, for TalentData, turns a stored talent level into an effect value
 * through RefTalentEffectList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽模式每一波的配置：总血量、怪物池（"怪物id:数量|..."）、怪物基础血量和攻击
/// </summary>
[Serializable]
public class EndlessConfigData
{
    public int ID;
    public int TotalHp;
    public string MonsterPool;
    public int BaseHp;
    public int LevelAttack;
}

public class RefEndlessConfigList : BaseRefDataSingleton<RefEndlessConfigList, EndlessConfigData>
{
    protected override string AssetPath
    {
        get { return "EndlessConfig"; }
    }

    public EndlessConfigData Get(int ID)
    {
        // Linear scan returning the first row whose ID matches, or null when none does.
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].ID == ID)
            {
                return refList[i];
            }
        }
        return null;
    }
}

/// <summary>
/// 无尽模式已选的技能：选了几次，选了哪些被动（'|' 分隔）
/// </summary>
[Serializable]
public class SkillChooseData
{
    public int Level;
    public string Passives;
}

/// <summary>
/// 首领的子怪物
/// </summary>
public class SubMonsData
{
    public int BelongBossID;
    public int MonsID;
}

/// <summary>
/// 任务配置（模式里保留的当前任务）
/// </summary>
public class MissionConfigItem
{
}

/// <summary>
/// 关卡事件：章节（0 为所有章节）和权值
/// </summary>
[Serializable]
public class GameEventData
{
    public int ID;
    public int Chapter;
    public int Weight;
}

public class RefGameEventList : BaseRefDataSingleton<RefGameEventList, GameEventData>
{
    protected override string AssetPath
    {
        get { return "GameEvent"; }
    }

    public GameEventData Get(int ID)
    {
        // List.Find returns null when no event has the ID.
        return refList.Find(e => e.ID == ID);
    }

    /// <summary>
    /// 按权值从本章（和通用的）事件中抽一个，没有时返回 0
    /// </summary>
    public int Random(int chapter)
    {
        // Events tagged chapter 0 join every chapter's pool, so for chapter 2 both chapter-2 and
        // chapter-0 events compete.
        List<GameEventData> list = refList.FindAll(e => e.Chapter == chapter || e.Chapter == 0);
        if (list.Count == 0)
        {
            // 0 serves as the "no event" result, so an event whose ID is 0 cannot be told apart
            // from it.
            return 0;
        }
        float[] weights = list.ConvertAll(e => (float)e.Weight).ToArray();
        // The index drawn from the weights maps back to the same position in list, since
        // ConvertAll keeps order.
        return list[RandomTool.ReturnResultIndex(weights, 1)].ID;
    }
}

/// <summary>
/// 天赋效果类型（天赋表的 ID）
/// </summary>
public enum TalentEffectType
{
    Heal = 1,
}

/// <summary>
/// 天赋等级：天赋 id 到等级，存在 PlayerPrefs 的 "TalentData" 中
/// </summary>
[Serializable]
public class TalentData
{
    /// <summary>
    /// Ids and Levels are parallel lists: the level for Ids[i] is Levels[i], and a missing id reads
    /// as level 0.
    /// </summary>
    public List<int> Ids = new List<int>();
    public List<int> Levels = new List<int>();

    public int GetLevel(int id)
    {
        int index = Ids.IndexOf(id);
        return index >= 0 ? Levels[index] : 0;
    }
}

/// <summary>
/// 存在 PlayerPrefs 里的数据（键为类型名）
/// </summary>
public class BasePrefData<T> where T : new()
{
    private static BasePrefData<T> _instance;
    public T Data;

    public static BasePrefData<T> Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BasePrefData<T>();
            }
            // Every access re-reads PlayerPrefs, so Data always reflects the saved string and
            // replaces any unsaved change to the previous Data.
            string json = PlayerPrefs.GetString(typeof(T).Name, "");
            _instance.Data = string.IsNullOrEmpty(json) ? new T() : JsonUtility.FromJson<T>(json);
            return _instance;
        }
    }

    /// <summary>
    /// 天赋的数值：等级 lv 时为 (lv - 1) × 成长 + 基础值，未学为 0
    /// </summary>
    public int GetValue(TalentEffectType type)
    {
        TalentData talents = Data as TalentData;
        TalentEffectData effect = RefTalentEffectList.Instance.Get((int)type);
        int level = talents != null ? talents.GetLevel((int)type) : 0;
        // Level 3 with Upgarde 5 and BaseValue 20 gives 2 × 5 + 20 = 30, and level 1 gives just
        // BaseValue. When T is not TalentData the level is 0, so the value is 0.
        return effect != null && level > 0 ? (level - 1) * effect.Upgarde + effect.BaseValue : 0;
    }
}
