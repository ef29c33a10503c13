using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全局参数，读自 Resources 的 Params 表
/// </summary>
[Serializable]
public class GameParams
{
    public int LotteryAdsTimes;
    /// <summary>
    /// 关卡难度：每关加的血量倍数和总的倍数
    /// </summary>
    public float LevelDifficulty;
    public float LevelDifficultyPercent;
    /// <summary>
    /// 无尽模式：每波加的怪物血量、攻击、总血量倍数，每波的金币
    /// </summary>
    public float EndlessAdd;
    public float EndlessAtkAdd;
    public float EndlessLevelAdd;
    public int EndlessRewardGold;
}

/// <summary>
/// 主界面管理：持有全局参数和玩家记录
/// </summary>
public class MgrNewMain : MonoBehaviour
{
    public static MgrNewMain instance;

    public GameParams Params;

    /// <summary>
    /// 存档里的进度（没有时为 null）
    /// </summary>
    public static GameProgressData GameProgressData
    {
        get
        {
            string json = GameDataManager.GameProgressData;
            return string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<GameProgressData>(json);
        }
    }

    private Dictionary<int, int> _records = new Dictionary<int, int>();

    private void Awake()
    {
        instance = this;
        Params = JsonUtility.FromJson<GameParams>(Resources.Load<TextAsset>("Params").text);
    }

    /// <summary>
    /// 取到玩家数据后刷新界面上的货币
    /// </summary>
    public void OnGetPlayerData()
    {
        Messenger.Broadcast("RefreshCurrency");
    }

    /// <summary>
    /// 记录玩家统计：1 登录次数，2 战斗次数，3 击杀数，4 单人次数，6 登录日期
    /// </summary>
    public void OnUpdatePlayerRecordsData(int type, int value)
    {
        _records[type] = value;
        DebugGame.Log("Player record " + type + " = " + value);
    }
}
