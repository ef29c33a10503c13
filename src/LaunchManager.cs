/*
 * Starts the game in a fixed order. Awake keeps this object across scenes, adds MgrNewMain and
 * creates the ad SDK object. Start runs the login manager's Init, then parses the skill text, then
 * logs in. Only after login does it create GameModeManager, so mode setup sees the loaded save.
 */
using UnityEngine;

/// <summary>
/// 游戏启动：加载配置表，登录，刷新登录数据，然后进入游戏模式（有存档进度时按存档的模式，否则按 Endless）
/// </summary>
public class LaunchManager : MonoBehaviour
{
    public static LaunchManager instance;

    /// <summary>
    /// 新开一局时进入无尽模式（场景里设置）
    /// </summary>
    public bool Endless;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<MgrNewMain>();
        // 首个场景里的广告 SDK 对象（安卓桥和广告管理），启动时初始化广告 SDK
        DontDestroyOnLoad(new GameObject("GDT_SDK_Manager", typeof(GDT_SDK_Manager), typeof(GDT_Android), typeof(AdsManager)));
        GDT_Android.Ins.ADS_SDK_Init();
    }

    private void Start()
    {
        MgrGameDataLogin.Instance = new MgrGameDataLogin();
        MgrGameDataLogin.Instance.Init(() =>
        {
            SkillTrigger.ParseSkillTxt.Instance.Init();
            MgrGameDataLogin.Instance.Login(() =>
            {
                // 当天的登录奖励未领时不刷新登录日期：领取时记下当天日期
                if (!WndDailyBonus.Instance.CanRecv)
                {
                    MgrGameDataLogin.Instance.OnRefreshLogin();
                }
                Debug.Log("Login done: player " + GameDataManager.PlayerID + ", gold " + GameDataManager.PlayerCurrencyGD + ", level " + GameDataManager.CurrentLevel);
                GameProgressData progress = MgrNewMain.GameProgressData;
                // The saved progress decides the mode. Without it the Endless flag chooses; for
                // example, no progress and Endless false gives BlateSolo.
                RoomType mode = progress != null ? progress.GameMode : (Endless ? RoomType.BlateEndless : RoomType.BlateSolo);
                new GameObject("GameModeManager").AddComponent<GameModeManager>().StartMode(mode);
            });
        });
    }

    /// <summary>
    /// 游戏结束：清掉存档的进度（和无尽模式已选的技能），退出
    /// </summary>
    public void SetGameOverDelegate()
    {
        // The saved progress is cleared before quitting, so the next launch starts a new run.
        GameDataManager.GameProgressData = "";
        GameDataManager.EndlessHaveChoosen = "";
        Debug.Log("Game over");
        Application.Quit();
    }
}
