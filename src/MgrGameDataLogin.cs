/*
 * Drives first-time setup and login for the local player, storing everything through
 * GameDataManager's static properties. Init creates MgrRefData if needed and starts loading
 * reference data, handing over a completion callback. Login runs afterwards: when no player id is
 * stored it seeds a brand-new profile, then it reports the user, initialises the season pass and
 * invokes the supplied callback. DeviceUniqueId supplies the player id, while the remaining public
 * methods move the stored login date forward and update play counters, forwarding them to
 * MgrNewMain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  场景初始化核心脚本
/// </summary>
public class MgrGameDataLogin
{
    /// <summary>
    /// 登录平台
    /// </summary>
    public enum LoginPlatform
    {
        Tourist = 0,//游客
        WeChat = 1,//微信
        QQ = 2,//qq
    }

    /// <summary>
    /// Selected login platform read by DeviceUniqueId; as a static enum it starts at Tourist (0).
    /// </summary>
    public static LoginPlatform loginPlatform;

    /// <summary>
    /// Builds the id from the device identifier, appending "editor" in the Windows editor; for
    /// WeChat and QQ an openid replaces it only when it differs from "NONE", otherwise an error is
    /// logged and the device-based id is kept.
    /// </summary>
    public static string DeviceUniqueId
    {
        get
        {
            string _uniqueId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            if (Application.platform == RuntimePlatform.WindowsEditor)
                _uniqueId += "editor";

            if (loginPlatform == LoginPlatform.WeChat)
            {
                string _openId = "NONE";
                if (_openId != "NONE")
                {
                    _uniqueId = _openId;
                }
                else
                {
                    Debug.LogError("选择微信平台却未获取openid，请检查！");
                }
            }
            else if (loginPlatform == LoginPlatform.QQ)
            {
                string _openId = "NONE";
                if (_openId != "NONE")
                {
                    _uniqueId = _openId;
                }
                else
                {
                    Debug.LogError("选择qq平台却未获取openid，请检查！");
                }
            }
            return _uniqueId;
        }
    }

    public static MgrGameDataLogin Instance;

    /// <summary>
    /// Callback stored by Login and invoked once its work finishes; Init resets it to null.
    /// </summary>
    public System.Action loginSuccess;

    //-------------------------------------------------------------- 初始化表

    public void Init(System.Action _ac)
    {
        if (MgrRefData.Instance == null)
        {
            MgrRefData.Instance = new MgrRefData();
        }
        // Reference tables are initialised and then loaded; _ac goes to StartLoad2 instead of
        // being called here.
        MgrRefData.Instance.Init();
        MgrRefData.Instance.StartLoad2(_ac);

        loginSuccess = null;
    }

    public void Login(System.Action _action)
    {
        // A RetryInitData flag of 1 wipes every stored key and clears the flag before the PlayerID
        // check below.
        if (GameDataManager.RetryInitData == 1)
        {
            GameDataManager.CleanAllKey();
            GameDataManager.RetryInitData = 0;
        }

        loginSuccess = _action;

        // Only a player with no stored id gets default data, and only then is the starting level
        // reported.
        if (string.IsNullOrEmpty(GameDataManager.PlayerID))
        {
            OnInitData();

            EventReportManager.Ins.ReportLevel(GameDataManager.PlayerLevel);
        }

        EventReportManager.Ins.ReportUser(GameDataManager.PlayerID);

        //新的赛季
        BaseMgrSingleton<MgrSeasonPass>.Instance.Init();

        // Invoked without a null check, so Login throws if _action is null.
        loginSuccess();
    }

    //刷新登录数据
    public void OnRefreshLogin()
    {
        // Dates are stored as yyyyMMdd integers so a later day compares larger; the stored value
        // is set when zero and otherwise only moves forward.
        if (GameDataManager.SystemLoginDate == 0)
        {
            GameDataManager.SystemLoginDate = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        }
        else
        {
            if (int.Parse(DateTime.Now.ToString("yyyyMMdd")) > GameDataManager.SystemLoginDate)
            {
                GameDataManager.SystemLoginDate = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
            }
        }
    }

    public void Http_GetPlayerData()
    {
        MgrNewMain.instance.OnGetPlayerData();
    }

    //初始化刷新任务
    public void OnInitRefreshTasks()
    {
    }

    public void OnRefreshAddNum(int _currType, int _currCount)
    {
        // 1 replaces the login count and also pushes SystemLoginDate as record 6; 2, 3 and 4 add
        // to the battle, kill and PlayerOnesNum counts; each pushes its new total to MgrNewMain
        // under the same number, and 5 or any other type changes nothing.
        switch (_currType)
        {
            case 1:
                GameDataManager.PlayerLoginNum = _currCount;

                MgrNewMain.instance.OnUpdatePlayerRecordsData(1, GameDataManager.PlayerLoginNum);
                MgrNewMain.instance.OnUpdatePlayerRecordsData(6, GameDataManager.SystemLoginDate);
                break;

            case 2:
                GameDataManager.PlayerBattleNum += _currCount;
                MgrNewMain.instance.OnUpdatePlayerRecordsData(2, GameDataManager.PlayerBattleNum);
                break;

            case 3:
                GameDataManager.PlayerKillsNum += _currCount;
                MgrNewMain.instance.OnUpdatePlayerRecordsData(3, GameDataManager.PlayerKillsNum);
                break;
            case 4:
                GameDataManager.PlayerOnesNum += _currCount;
                MgrNewMain.instance.OnUpdatePlayerRecordsData(4, GameDataManager.PlayerOnesNum);
                break;
            case 5:
                break;
        }
    }


    private void AddRewardNewInfo(string _rewardType, string _rewardId)
    {
    }

    #region 初始化

    //初始化用户信息
    private void OnInitData()
    {
        //全局
        GameDataManager.PlayerID = DeviceUniqueId;
        // Default profile for a new player: id from DeviceUniqueId, marked as temporary data, with
        // 0 CT and 1000 GD currency.
        GameDataManager.IsTempData = 1;
        
        //初始货币
        GameDataManager.PlayerCurrencyCT = 0;
        GameDataManager.PlayerCurrencyGD = 1000;
        
        
        // Level-up data starts as a JSON object with Level 1 and Exp 0.
        JsonValue _levelupData = JsonValue.Object();
        _levelupData.Add("Level", 1);
        _levelupData.Add("Exp", 0);
        GameDataManager.PlayerLevelUpData = JsonUtilityPlus.ToString(_levelupData);

        //初始模型
        JsonValue _modelData = JsonValue.Object();
        _modelData.Add("1", 1);
        GameDataManager.PlayerModelData = JsonUtilityPlus.ToString(_modelData);
        
        // PlayerEquipData is reset to an empty object before AddNewEquip receives equip id "1"
        // with "10001" and "2" with "20004"; PlayerEquips then maps the SubWeapon_1 and Weapon_1
        // slot keys to those ids.
        JsonValue _equipsData = JsonValue.Object();
        GameDataManager.PlayerEquipData = JsonUtilityPlus.ToString(JsonValue.Object());
        string _subWeaponEquipId = "1";
        _equipsData.Add(EquipType.SubWeapon.ToString() + "_1", _subWeaponEquipId);
        
        CommonFunction.AddNewEquip(_subWeaponEquipId, "10001");
        
        string _weaponEquipId = "2";
        _equipsData.Add(EquipType.Weapon.ToString() + "_1", _weaponEquipId);
        
        CommonFunction.AddNewEquip(_weaponEquipId, "20004");
        
        GameDataManager.PlayerEquips = JsonUtilityPlus.ToString(_equipsData);

        GameDataManager.CurrentLevel = 1;
        GameDataManager.PlayerLastIncomeTimeStamp = 0;
        GameDataManager.PlayerMaxModelId = 1;
        GameDataManager.PlayerCurrModelId = 1;
        GameDataManager.PlayerRank = 0;
        GameDataManager.MaxRankLevel = 1;
        

        GameDataManager.SystemRegisterDate = CommonFunction.GetLongTime(DateTime.Now);
        // A SystemLoginDate of 0 makes the next OnRefreshLogin store the current date.
        GameDataManager.SystemLoginDate = 0;
        GameDataManager.SystemLoginNum = 0;
        GameDataManager.SystemAdsRewardDate = 0;

        GameDataManager.PlayerRecordsMax = "";
        GameDataManager.PlayerAliveTimeMax = "0";

        GameDataManager.PlayerRecordsCount = 3;
        // Reads MgrNewMain's LotteryAdsTimes parameter, so MgrNewMain.instance must exist before a
        // new profile is created.
        GameDataManager.PlayerAdsRewardCount = MgrNewMain.instance.Params.LotteryAdsTimes;
        GameDataManager.PlayerAdsRewardTime = 0;
        
        // Nickname is "Player" followed by the result of GetRandomString2(4).
        GameDataManager.PlayerNickname = "Player" + CommonFunction.GetRandomString2(4);
        GameDataManager.SystemLanguage = CommonFunction.GetDeviceLanguage();
        
        GameDataManager.SystemGiftBuyTime1 = 0;
        GameDataManager.SystemGiftBuyTime2 = 0;
        GameDataManager.SystemGiftBuyTime3 = 0;
        
        GameDataManager.BattleWinningStreak = 0;
        GameDataManager.BattleLevel = 0;
        GameDataManager.PlayerDaliyAdsNum = 0;
        GameDataManager.PlayerDaliySynthesisNum = 0;
    }

    /// <summary>
    /// Builds task JSON keyed by task id: group 1 entries with TaskId, TaskDate 0 and TaskStatus 0
    /// go to PlayerDaliyTasks, group 2 entries with TaskId and TaskStatus 0 go to PlayerTasks; an
    /// empty group stores an empty object.
    /// </summary>
    void OnInitTaskData()
    {
        JsonValue dailyTasksData = JsonValue.Object();

        List<TaskData> dailyTaskList = RefTaskList.Instance.GetTasksByGroup(1);
        if (dailyTaskList.Count > 0)
        {
            for (int i = 0; i < dailyTaskList.Count; i++)
            {
                TaskData _task = dailyTaskList[i];

                JsonValue _jsonDailyTask = JsonValue.Object();

                _jsonDailyTask.Add("TaskId", _task.Id.ToString());
                _jsonDailyTask.Add("TaskDate", 0);
                _jsonDailyTask.Add("TaskStatus", 0);

                dailyTasksData.Add(_task.Id.ToString(), _jsonDailyTask);
            }
        }

        GameDataManager.PlayerDaliyTasks = JsonUtilityPlus.ToString(dailyTasksData);

        JsonValue tasksData = JsonValue.Object();

        List<TaskData> taskList = RefTaskList.Instance.GetTasksByGroup(2);
        if (taskList.Count > 0)
        {
            for (int i = 0; i < taskList.Count; i++)
            {
                TaskData _task = taskList[i];

                JsonValue _jsonTask = JsonValue.Object();
                _jsonTask.Add("TaskId", _task.Id.ToString());
                _jsonTask.Add("TaskStatus", 0);
                tasksData.Add(_task.Id.ToString(), _jsonTask);
            }
        }
        GameDataManager.PlayerTasks = JsonUtilityPlus.ToString(tasksData);
    }
    #endregion

    public void OnRefreshTaskData(int _taskType, int _taskParam, int _count)
    {
    }
}
