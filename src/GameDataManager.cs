/*
 * Reads and writes the player's save through PlayerPrefs. Each property uses its own name as the
 * key. Ints default to 0, bools to false and strings to an empty string when the key is absent.
 * Every setter goes through SetInt or SetString, which save at once. Renaming a key string orphans
 * values already stored under the old key. RoomType is the only field kept in memory and not
 * saved.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家存档：每个属性存在 PlayerPrefs 中，键名即属性名
/// </summary>
public static class GameDataManager
{
    /// <summary>
    /// 当前游戏模式（不存档）
    /// </summary>
    public static RoomType RoomType;

    /// <summary>
    /// 清除整个存档（赛季通行证、广告计数、天赋等不在属性里的键也一起清除）
    /// </summary>
    public static void CleanAllKey()
    {
        // After this, every getter returns its default and PlayerLevel returns 1. The in-memory
        // RoomType is not touched.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// 玩家等级，取自 PlayerLevelUpData 的 Level
    /// </summary>
    public static int PlayerLevel
    {
        get
        {
            // An empty or absent PlayerLevelUpData means a fresh save, so the level starts at 1.
            if (string.IsNullOrEmpty(PlayerLevelUpData))
            {
                return 1;
            }
            // The JSON is parsed again on every read. For example, {"Level":4} gives 4. A stored
            // object without Level gives 0 rather than 1, because Get returns a null value whose
            // GetInt is 0. Malformed text makes JToken.Parse throw.
            return JsonUtilityPlus.ToObject(PlayerLevelUpData).Get("Level").GetInt();
        }
    }

    /// <summary>
    /// 当前角色的模型名
    /// </summary>
    public static string GetRoleModeName()
    {
        ModelData md = RefModelList.Instance.Get(PlayerCurrModelId);
        // When no model matches the current id, the result is an empty string, not null.
        return md != null ? md.ModelName : string.Empty;
    }

    public static long SystemRegisterDate
    {
        // The value is kept as a string because PlayerPrefs has no long type. The default "0"
        // parses to 0. A non-numeric stored string makes long.Parse throw.
        get { return long.Parse(PlayerPrefs.GetString("SystemRegisterDate", "0")); }
        // value.ToString() writes the plain digits, which the getter parses back.
        set { SetString("SystemRegisterDate", value.ToString()); }
    }

    public static bool GameClear
    {
        // Bools are stored as 1 or 0. Reading compares with 1, so any other stored int reads as
        // false.
        get { return PlayerPrefs.GetInt("GameClear", 0) == 1; }
        set { SetInt("GameClear", value ? 1 : 0); }
    }

    public static bool IsOpenGuide
    {
        get { return PlayerPrefs.GetInt("IsOpenGuide", 0) == 1; }
        set { SetInt("IsOpenGuide", value ? 1 : 0); }
    }

    public static int BattleLevel
    {
        // This is read straight from PlayerPrefs on every access. Like all int properties here, it
        // defaults to 0 when the key is absent.
        get { return PlayerPrefs.GetInt("BattleLevel", 0); }
        set { SetInt("BattleLevel", value); }
    }

    public static int BattleWinningStreak
    {
        get { return PlayerPrefs.GetInt("BattleWinningStreak", 0); }
        set { SetInt("BattleWinningStreak", value); }
    }

    public static int ChestKey_1
    {
        get { return PlayerPrefs.GetInt("ChestKey_1", 0); }
        set { SetInt("ChestKey_1", value); }
    }

    public static int ChestKey_2
    {
        get { return PlayerPrefs.GetInt("ChestKey_2", 0); }
        set { SetInt("ChestKey_2", value); }
    }

    public static int CurrentLevel
    {
        get { return PlayerPrefs.GetInt("CurrentLevel", 0); }
        set { SetInt("CurrentLevel", value); }
    }

    public static int DieWaitForAds
    {
        get { return PlayerPrefs.GetInt("DieWaitForAds", 0); }
        set { SetInt("DieWaitForAds", value); }
    }

    public static int EndlessBossId
    {
        get { return PlayerPrefs.GetInt("EndlessBossId", 0); }
        set { SetInt("EndlessBossId", value); }
    }

    public static int EndlessHighestLevel
    {
        get { return PlayerPrefs.GetInt("EndlessHighestLevel", 0); }
        set { SetInt("EndlessHighestLevel", value); }
    }

    public static int HandGuideLevel
    {
        get { return PlayerPrefs.GetInt("HandGuideLevel", 0); }
        set { SetInt("HandGuideLevel", value); }
    }

    public static int HasLottery
    {
        get { return PlayerPrefs.GetInt("HasLottery", 0); }
        set { SetInt("HasLottery", value); }
    }

    public static int IsTempData
    {
        get { return PlayerPrefs.GetInt("IsTempData", 0); }
        set { SetInt("IsTempData", value); }
    }

    public static int MaxRankLevel
    {
        get { return PlayerPrefs.GetInt("MaxRankLevel", 0); }
        set { SetInt("MaxRankLevel", value); }
    }

    public static int PlayerAdsRewardCount
    {
        get { return PlayerPrefs.GetInt("PlayerAdsRewardCount", 0); }
        set { SetInt("PlayerAdsRewardCount", value); }
    }

    public static int PlayerAdsRewardTime
    {
        get { return PlayerPrefs.GetInt("PlayerAdsRewardTime", 0); }
        set { SetInt("PlayerAdsRewardTime", value); }
    }

    public static int PlayerBattleNum
    {
        get { return PlayerPrefs.GetInt("PlayerBattleNum", 0); }
        set { SetInt("PlayerBattleNum", value); }
    }

    public static int PlayerCurrModelId
    {
        get { return PlayerPrefs.GetInt("PlayerCurrModelId", 0); }
        set { SetInt("PlayerCurrModelId", value); }
    }

    public static int PlayerCurrencyCT
    {
        get { return PlayerPrefs.GetInt("PlayerCurrencyCT", 0); }
        set { SetInt("PlayerCurrencyCT", value); }
    }

    public static int PlayerCurrencyGD
    {
        get { return PlayerPrefs.GetInt("PlayerCurrencyGD", 0); }
        set { SetInt("PlayerCurrencyGD", value); }
    }

    public static int PlayerDaliyAdsNum
    {
        get { return PlayerPrefs.GetInt("PlayerDaliyAdsNum", 0); }
        set { SetInt("PlayerDaliyAdsNum", value); }
    }

    public static int PlayerDaliySynthesisNum
    {
        get { return PlayerPrefs.GetInt("PlayerDaliySynthesisNum", 0); }
        set { SetInt("PlayerDaliySynthesisNum", value); }
    }

    public static int PlayerKillsNum
    {
        get { return PlayerPrefs.GetInt("PlayerKillsNum", 0); }
        set { SetInt("PlayerKillsNum", value); }
    }

    public static int PlayerLastIncomeTimeStamp
    {
        get { return PlayerPrefs.GetInt("PlayerLastIncomeTimeStamp", 0); }
        set { SetInt("PlayerLastIncomeTimeStamp", value); }
    }

    public static int PlayerLoginNum
    {
        get { return PlayerPrefs.GetInt("PlayerLoginNum", 0); }
        set { SetInt("PlayerLoginNum", value); }
    }

    public static int PlayerMaxModelId
    {
        get { return PlayerPrefs.GetInt("PlayerMaxModelId", 0); }
        set { SetInt("PlayerMaxModelId", value); }
    }

    public static int PlayerOnesNum
    {
        get { return PlayerPrefs.GetInt("PlayerOnesNum", 0); }
        set { SetInt("PlayerOnesNum", value); }
    }

    public static int PlayerRank
    {
        get { return PlayerPrefs.GetInt("PlayerRank", 0); }
        set { SetInt("PlayerRank", value); }
    }

    public static int PlayerRecordsCount
    {
        get { return PlayerPrefs.GetInt("PlayerRecordsCount", 0); }
        set { SetInt("PlayerRecordsCount", value); }
    }

    public static int RetryInitData
    {
        get { return PlayerPrefs.GetInt("RetryInitData", 0); }
        set { SetInt("RetryInitData", value); }
    }

    public static int SystemAdsRewardDate
    {
        get { return PlayerPrefs.GetInt("SystemAdsRewardDate", 0); }
        set { SetInt("SystemAdsRewardDate", value); }
    }

    public static int SystemGiftBuyTime1
    {
        get { return PlayerPrefs.GetInt("SystemGiftBuyTime1", 0); }
        set { SetInt("SystemGiftBuyTime1", value); }
    }

    public static int SystemGiftBuyTime2
    {
        get { return PlayerPrefs.GetInt("SystemGiftBuyTime2", 0); }
        set { SetInt("SystemGiftBuyTime2", value); }
    }

    public static int SystemGiftBuyTime3
    {
        get { return PlayerPrefs.GetInt("SystemGiftBuyTime3", 0); }
        set { SetInt("SystemGiftBuyTime3", value); }
    }

    public static int SystemLoginDate
    {
        get { return PlayerPrefs.GetInt("SystemLoginDate", 0); }
        set { SetInt("SystemLoginDate", value); }
    }

    public static int SystemLoginNum
    {
        get { return PlayerPrefs.GetInt("SystemLoginNum", 0); }
        set { SetInt("SystemLoginNum", value); }
    }

    public static string EndlessHaveChoosen
    {
        // String properties default to an empty string, never null. JsonUtilityPlus.ToObject turns
        // an empty string into an empty object, so JSON-valued keys that were never written still
        // parse.
        get { return PlayerPrefs.GetString("EndlessHaveChoosen", ""); }
        set { SetString("EndlessHaveChoosen", value); }
    }

    public static string GameProgressData
    {
        // LaunchManager.SetGameOverDelegate resets this and EndlessHaveChoosen to empty strings
        // when the game ends.
        get { return PlayerPrefs.GetString("GameProgressData", ""); }
        set { SetString("GameProgressData", value); }
    }

    public static string HasLearnSkill
    {
        get { return PlayerPrefs.GetString("HasLearnSkill", ""); }
        set { SetString("HasLearnSkill", value); }
    }

    public static string NewEquipFlag
    {
        get { return PlayerPrefs.GetString("NewEquipFlag", ""); }
        set { SetString("NewEquipFlag", value); }
    }

    public static string PlayerAliveTimeMax
    {
        get { return PlayerPrefs.GetString("PlayerAliveTimeMax", ""); }
        set { SetString("PlayerAliveTimeMax", value); }
    }

    public static string PlayerDaliyTasks
    {
        get { return PlayerPrefs.GetString("PlayerDaliyTasks", ""); }
        set { SetString("PlayerDaliyTasks", value); }
    }

    public static string PlayerEquipData
    {
        get { return PlayerPrefs.GetString("PlayerEquipData", ""); }
        set { SetString("PlayerEquipData", value); }
    }

    public static string PlayerEquips
    {
        get { return PlayerPrefs.GetString("PlayerEquips", ""); }
        set { SetString("PlayerEquips", value); }
    }

    public static string PlayerID
    {
        get { return PlayerPrefs.GetString("PlayerID", ""); }
        set { SetString("PlayerID", value); }
    }

    public static string PlayerLevelUpData
    {
        // PlayerLevel parses this text as a JSON object and reads its Level field.
        get { return PlayerPrefs.GetString("PlayerLevelUpData", ""); }
        set { SetString("PlayerLevelUpData", value); }
    }

    /// <summary>
    /// 材料：id 到数量的 JSON 对象
    /// </summary>
    public static string PlayerMats
    {
        // Read it through JsonUtilityPlus.ToObject and write it back with
        // JsonUtilityPlus.ToString. An empty value parses to an object with no entries.
        get { return PlayerPrefs.GetString("PlayerMats", ""); }
        set { SetString("PlayerMats", value); }
    }

    public static string PlayerModelData
    {
        get { return PlayerPrefs.GetString("PlayerModelData", ""); }
        set { SetString("PlayerModelData", value); }
    }

    public static string PlayerNickname
    {
        get { return PlayerPrefs.GetString("PlayerNickname", ""); }
        set { SetString("PlayerNickname", value); }
    }

    public static string PlayerRecordsMax
    {
        get { return PlayerPrefs.GetString("PlayerRecordsMax", ""); }
        set { SetString("PlayerRecordsMax", value); }
    }

    public static string PlayerTasks
    {
        get { return PlayerPrefs.GetString("PlayerTasks", ""); }
        set { SetString("PlayerTasks", value); }
    }

    public static string SystemLanguage
    {
        get { return PlayerPrefs.GetString("SystemLanguage", ""); }
        set { SetString("SystemLanguage", value); }
    }

    private static void SetInt(string key, int value)
    {
        // Saving after every set writes the change to storage at once, so it survives a crash. The
        // cost is one write per assignment, even in loops.
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    private static void SetString(string key, string value)
    {
        // Strings are saved the same way as ints.
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
