/*
 * Picks a random per-chapter row of level event settings and turns a level number into a game
 * event id. RefLevelRandomizerList loads the rows and keeps the Chapter 0 rows as a fallback pool.
 * GetByChapter draws one row for a chapter. GetEventId on that row then reads the cell for the
 * level and resolves it through RefGameEventList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelRandomizerData
{
    public int ID;
    public int Chapter;
    public string L1;
    public string L2;
    public string L3;
    public string L4;
    public string L5;
    public string L6;
    public string L7;
    public string L8;
    public string L9;
    public string L10;
    public string L11;
    public string L12;
    public string L13;
    public string L14;
    public string L15;

    private string levelEventStr;
    private int levelEventId;

    /// <summary>
    /// Levels 1 to 15 read L1 to L15, and any other level reads an empty string, which returns 0. A
    /// non-empty cell that parses to 0 asks RefGameEventList for a random event of the chapter. A
    /// nonzero id with no event row also gives 0. Any other id is returned as it is. For example,
    /// L3 = "0" at level 3 gives a random event. The result also stays in the levelEventStr and
    /// levelEventId fields, so those fields change on every call.
    /// </summary>
    public int GetEventId(int chapter, int level)
    {
        if (level == 1)
        {
            levelEventStr = L1;
        }
        else if (level == 2)
        {
            levelEventStr = L2;
        }
        else if (level == 3)
        {
            levelEventStr = L3;
        }
        else if (level == 4)
        {
            levelEventStr = L4;
        }
        else if (level == 5)
        {
            levelEventStr = L5;
        }
        else if (level == 6)
        {
            levelEventStr = L6;
        }
        else if (level == 7)
        {
            levelEventStr = L7;
        }
        else if (level == 8)
        {
            levelEventStr = L8;
        }
        else if (level == 9)
        {
            levelEventStr = L9;
        }
        else if (level == 10)
        {
            levelEventStr = L10;
        }
        else if (level == 11)
        {
            levelEventStr = L11;
        }
        else if (level == 12)
        {
            levelEventStr = L12;
        }
        else if (level == 13)
        {
            levelEventStr = L13;
        }
        else if (level == 14)
        {
            levelEventStr = L14;
        }
        else if (level == 15)
        {
            levelEventStr = L15;
        }
        else
        {
            levelEventStr = string.Empty;
        }
        if (!string.IsNullOrEmpty(levelEventStr))
        {
            levelEventId = ValueParseTool.ToInt(levelEventStr);
            if (levelEventId == 0)
            {
                // This id is not looked up in RefGameEventList the way a fixed id is.
                levelEventId = RefGameEventList.Instance.Random(chapter);
            }
            else if (RefGameEventList.Instance.Get(levelEventId) == null)
            {
                return 0;
            }
        }
        else
        {
            levelEventId = 0;
        }
        return levelEventId;
    }

}

public class RefLevelRandomizerList : BaseRefDataSingleton<RefLevelRandomizerList, LevelRandomizerData>
{
    protected override string AssetPath
    {
        get { return "LevelRandomizer"; }
    }

    public LevelRandomizerData Get(int ID)
    {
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

    /// <summary>
    /// normal is rebuilt from the Chapter 0 rows in OnLoaded. temp is a scratch list that each
    /// GetByChapter call reuses.
    /// </summary>
    private List<LevelRandomizerData> normal = new List<LevelRandomizerData>();
    private List<LevelRandomizerData> temp = new List<LevelRandomizerData>();
    protected override void OnLoaded()
    {
        normal.Clear();
        foreach (LevelRandomizerData lrd in refList)
        {
            if (lrd.Chapter == 0)
            {
                normal.Add(lrd);
            }
        }
    }
    /// <summary>
    /// 根据大章随机小章数据
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public LevelRandomizerData GetByChapter(int chapter)
    {
        temp.Clear();
        foreach (LevelRandomizerData lrd in refList)
        {
            if (lrd.Chapter == chapter)
            {
                temp.Add(lrd);
            }
        }
        // A chapter with no rows of its own draws from the Chapter 0 rows. If there are no Chapter
        // 0 rows either, temp stays empty and the indexing below cannot succeed.
        if(temp.Count == 0)
        {
            temp.AddRange(normal);
        }
        return temp[RandomTool.Range(0, temp.Count)];
    }
}
