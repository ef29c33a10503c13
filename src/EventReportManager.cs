using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据上报。Plain stand-in for the analytics service the game reports to: each report is written
/// to the log, nothing is sent.
/// </summary>
public class EventReportManager
{
    public static readonly EventReportManager Ins = new EventReportManager();

    public void ReportUser(string playerId)
    {
        Debug.Log("Report user " + playerId);
    }

    public void ReportLevel(int level)
    {
        Debug.Log("Report level " + level);
    }

    public void Report(ReportType type, params object[] args)
    {
        Debug.Log("Report " + type + (args.Length > 0 ? " " + string.Join(",", args) : ""));
    }

    /// <summary>
    /// 按广告类型累计播放次数（存在 PlayerPrefs）并上报
    /// </summary>
    public void ReportAdsCountByType(ADType type)
    {
        int count = PlayerPrefs.GetInt("AdsCount_" + type, 0) + 1;
        PlayerPrefs.SetInt("AdsCount_" + type, count);
        Debug.Log("Report ads " + type + " count " + count);
    }

    public void ReportTapDB(string eventName, params KeyValuePair<string, object>[] properties)
    {
        Debug.Log("Report " + eventName + " " + string.Join(",", properties));
    }
}
