using System;
using UnityEngine;

/// <summary>
/// 赛季通行证：每个自然月一个赛季，新赛季开始时积分清零
/// </summary>
public class MgrSeasonPass
{
    public void Init()
    {
        int season = int.Parse(DateTime.Now.ToString("yyyyMM"));
        if (PlayerPrefs.GetInt("SeasonPassSeason", 0) != season)
        {
            PlayerPrefs.SetInt("SeasonPassSeason", season);
            PlayerPrefs.SetInt("SeasonPassPoints", 0);
            PlayerPrefs.Save();
        }
    }
}
