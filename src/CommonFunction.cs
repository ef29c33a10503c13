using System;
using System.Text;
using UnityEngine;

/// <summary>
/// 通用函数
/// </summary>
public static class CommonFunction
{
    /// <summary>
    /// 新装备存入 PlayerEquipData：键是装备实例 id，值含 Id、配置 EquipId 和等级 EquipLvl
    /// </summary>
    public static void AddNewEquip(string id, string equipId)
    {
        JsonValue equipData = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquipData);
        JsonValue equip = JsonValue.Object();
        equip.Add("Id", id);
        equip.Add("EquipId", equipId);
        equip.Add("EquipLvl", 1);
        equipData.Add(id, equip);
        GameDataManager.PlayerEquipData = JsonUtilityPlus.ToString(equipData);
    }

    /// <summary>
    /// 时间戳（秒）
    /// </summary>
    public static long GetLongTime(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// 随机的字母数字串
    /// </summary>
    public static string GetRandomString2(int length)
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            sb.Append(chars[RandomTool.Range(0, chars.Length)]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 设备语言：简体中文 "Chinese"，繁体中文 "Chinese2"，其余 "English"
    /// </summary>
    public static string GetDeviceLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return "Chinese";
            case SystemLanguage.ChineseTraditional:
                return "Chinese2";
            default:
                return "English";
        }
    }
}
