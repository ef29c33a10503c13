/*
 * Holds the level table and groups its rows by chapter in OnLoaded. After that, Get(chapter,
 * level) finds a level by its position within the chapter. OnLoaded also records the last level
 * id. If the saved game was marked cleared and new levels have since been added, it moves the
 * player forward. GetReward works in two weighted steps: it first picks how many drops to give
 * from DropCount, then picks each drop's id from weighted id ranges in DropReward.
 * GetChapterRewards gathers the ShowReward ranges of every level in a chapter.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class LevelData
{
    public int Id;
    public int Chapter;
    public int Level;
    public string Name;
    public string Icon;
    public string ResName;
    public string GameEvent;
    public string ShowReward;
    public string DropReward;
    public string DropCount;
    public string RoleStartPos;
    public string CamStartPos;
    public string PassReward;
    public float BattleExp;
    public int Exp;
    public float LevelDifficultyIncrease;
    public float LevelDifficultyIncreaseDmg;
    public int MaxLevel;
    public string Type;

    /// <summary>
    /// Returns the part of ResName before the first '_', so "ch3_a" gives "ch3". If ResName has no
    /// '_', IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
    /// </summary>
    public string ChapterIconName
    {
        get
        {
            return ResName.Substring(0,ResName.IndexOf('_'));
        }
    }
}

/// <summary>
/// 关卡数据管理
/// </summary>
public class RefLevelList : BaseRefDataSingleton<RefLevelList, LevelData>
{
    protected override string AssetPath
    {
        get {  return "Level"; }
    }

    public LevelData Get(int Id)
    {
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].Id == Id)
            {
                return refList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Holds the Id of the last row with a positive Id in table order, which is not always the
    /// largest Id.
    /// </summary>
    public int LastLevel
    {
        get;
        private set;
    }

    protected override void OnLoaded()
    {
        base.OnLoaded();

        // Clearing first keeps a reload from adding the same rows twice.
        m_dic.Clear();
        foreach (LevelData ld in refList)
        {
            // Rows with an Id of 0 or below belong to no chapter and never set LastLevel.
            if (ld.Id > 0)
            {
                if (!m_dic.ContainsKey(ld.Chapter))
                {
                    m_dic.Add(ld.Chapter, new List<LevelData>());
                }
                // Rows are appended in table order, so a level's number within its chapter is its
                // position here, not its Level field.
                m_dic[ld.Chapter].Add(ld);
                LastLevel = ld.Id;
            }
        }

        // When the game was marked cleared but the table now has levels past CurrentLevel, the
        // flag is cleared and the player moves to level 1 of the next chapter, if there is one.
        // Max keeps the player from moving back. This expects CurrentLevel to exist.
        if (GameDataManager.GameClear && GameDataManager.CurrentLevel < LastLevel)
        {
            GameDataManager.GameClear = false;

            LevelData last = Instance.Get(GameDataManager.CurrentLevel);
            last = Instance.Get(last.Chapter + 1, 1);
            if (last != null)
            {
                GameDataManager.CurrentLevel = Mathf.Max(GameDataManager.CurrentLevel, last.Id);
            }
        }
    }

    /// <summary>
    /// 获得一共多少章
    /// </summary>
    /// <returns></returns>
    public int GetChapterCount()
    {
        return m_dic.Keys.Count;
    }

    /// <summary>
    /// 获取某一章一共多少关
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public int GetLevelCount(int chapter)
    {
        if (m_dic.ContainsKey(chapter))
        {
            return m_dic[chapter].Count;
        }
        return 0;
    }

    /// <summary>
    /// 获取指定大章小关的关卡信息
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public LevelData Get(int chapter, int level)
    {
        // level counts from 1. A level of 0 or less, an unknown chapter, or a level past the
        // chapter's size gives null.
        if (level < 1 || !m_dic.ContainsKey(chapter) || level > m_dic[chapter].Count)
        {
            return null;
        }
        return m_dic[chapter][level - 1];
    }

    /// <summary>
    /// 获取奖励
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public List<int> GetReward(int levelId)
    {
        List<int> rewards = new List<int>();
        LevelData data = Get(levelId);
        if (data != null)
        {
            if (!string.IsNullOrEmpty(data.DropReward))
            {
                //开始计算一共的概率
                string[] drops = ValueParseTool.ToStrs(data.DropCount, '|');
                // Each DropCount entry has the form "count;weight". For "1;70|2;30", power_all is
                // 100. A roll of 80 leaves 10 after the first entry and -20 after the second, so 2
                // drops are given.
                int g_count = drops.Length;
                int power_all = 0;
                int[] counts = new int[g_count];
                int[] counts_power = new int[g_count];
                for (int i = 0; i < g_count; i++)
                {

                    string[] drop = drops[i].Split(';');
                    counts[i] = ValueParseTool.ToInt(drop[0]);
                    counts_power[i] = ValueParseTool.ToInt(drop[1]);
                    power_all += counts_power[i];
                }

                int ran_value = RandomTool.Range(0, power_all);
                // If no entry takes the roll below zero, for example when every weight is 0, the
                // first count is used.
                int get_index = 0;
                for (int i = 0; i < g_count; i++)
                {
                    ran_value -= counts_power[i];
                    if (ran_value < 0)
                    {
                        get_index = i;
                        break;
                    }
                }
                int sum = counts[get_index];
                
                List<int> tempRewards = new List<int>();
                // Each entry has the form "min_max_weight". A roll picks a range by weight, and
                // then one id from min to max inclusive. For example, "100_102_5;200_200_1" gives
                // 100, 101 or 102 five times as often as 200.
                string[] ids = data.DropReward.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                List<int[]> idRanges = new List<int[]>();
                int sumPower = 0;
                foreach (string s in ids)
                {
                    int[] rangePower = ValueParseTool.ToInts(s, '_');
                    sumPower += rangePower[2];
                    idRanges.Add(rangePower);
                }
                for (int i = 0; i < sum; i++)
                {
                    // Each draw starts from an empty pool, so the same id can come up in more than
                    // one of the sum draws.
                    tempRewards.Clear();
                    int roll = RandomTool.Range(0, sumPower);
                    foreach (var range in idRanges)
                    {
                        roll -= range[2];
                        if (roll < 0)
                        {
                            for (int j = range[0]; j <= range[1]; j++)
                            {
                                tempRewards.Add(j);
                            }
                            break;
                        }
                    }
                    if (tempRewards.Count > 0)
                    {
                        int id = tempRewards[RandomTool.Range(0, tempRewards.Count)];
                        rewards.Add(id);
                        tempRewards.Remove(id);
                    }
                    else
                    {
                        // Logged when no range was reached, which happens when sumPower is 0 or
                        // the chosen range has min greater than max.
                        DebugGame.LogError("奖励池的数量不足");
                    }
                }
            }
        }
        
        return rewards;
    }

    /// <summary>
    /// 获取章数的奖励
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public List<int> GetChapterRewards(int chapter)
    {
        List<int> rewards = new List<int>();
        if (m_dic.ContainsKey(chapter))
        {
            foreach (LevelData c in m_dic[chapter])
            {
                // Appends the ShowReward ranges of each level in the chapter in table order, using
                // ';' between entries and '_' inside them.
                ValueParseTool.AddIntRanges(ref rewards, c.ShowReward, ';', '_');
            }
        }

        return rewards;
    }

    //不同章不一样的关卡
    private Dictionary<int, List<LevelData>> m_dic
        = new Dictionary<int, List<LevelData>>();
}
