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
}
