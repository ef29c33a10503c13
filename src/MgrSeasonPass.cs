/*
 * Tracks the season pass in PlayerPrefs. Init stores the year and month as a six-digit number and,
 * when it differs from the stored one, resets the season points. Broadcast adds to the counter of
 * each season task whose table Type matches.
 */
using System;
using UnityEngine;

/// <summary>
/// 赛季通行证：每个自然月一个赛季，新赛季开始时积分清零；赛季任务（任务表第 3 组）按任务类型计数
/// </summary>
public class MgrSeasonPass
{
    /// <summary>
    /// 赛季任务的类型（任务表的 Type）
    /// </summary>
    public enum TaskType
    {
        AdPlay = 1,
        OpenChest_Total = 2,
    }

    private const int SeasonTaskGroup = 3;

    /// <summary>
    /// 该类型的每个赛季任务进度加 count，存为 "SeasonPassTask_任务id"
    /// </summary>
    public static void Broadcast(TaskType type, object param = null, int count = 1)
    {
        // Every matching task in group 3 is counted, so one call can advance several tasks.
        foreach (TaskData task in RefTaskList.Instance.GetTasksByGroup(SeasonTaskGroup))
        {
            if (task.Type == (int)type)
            {
                string key = "SeasonPassTask_" + task.Id;
                // Missing keys start at 0; this method does not call PlayerPrefs.Save itself.
                PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + count);
            }
        }
    }

    public void Init()
    {
        int season = int.Parse(DateTime.Now.ToString("yyyyMM"));
        // Any change of month, forward or back, resets the points.
        if (PlayerPrefs.GetInt("SeasonPassSeason", 0) != season)
        {
            PlayerPrefs.SetInt("SeasonPassSeason", season);
            PlayerPrefs.SetInt("SeasonPassPoints", 0);
            PlayerPrefs.Save();
        }
    }
}
