/*
 * Runs the rewarded-video flow: ShowRewardVideo stores the caller's callback and asks the native
 * SDK to play once a video is ready. The SDK reports back through OnRewardCompleted and
 * OnRewardVideoClose, which each set one flag, and Update runs the stored callback once both flags
 * are set. Play failures and returning from the background restart a coroutine that polls
 * readiness.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;
    public static bool InADS = false;

    //保存回调方法
    private Callback RewardCallback;

    /// <summary>
    /// needCheckCB is set by OnRewardCompleted and needUseCB by OnRewardVideoClose; the reward
    /// fires only when both are true, whichever event arrives first.
    /// </summary>
    [HideInInspector]
    public bool needCheckCB;//手动核查回调
    [HideInInspector]
    public bool needUseCB;//插入回调执行
    private ADType nowADType;

    /// <summary>
    /// Blocks a second play request while one is running; cleared on close, failures and resume.
    /// </summary>
    private bool isShowing;

    public const string Method_LoadAD = "IE_LoadAD";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        if (needCheckCB && needUseCB)
        {
            if (RewardCallback != null)
            {
                RewardCallback();
                RewardCallback = null;

                needCheckCB = false;
                needUseCB = false;
                MgrSeasonPass.Broadcast(MgrSeasonPass.TaskType.AdPlay);
                EventReportManager.Ins.Report(ReportType.Ads_Finish);
            }
        }
    }

    public bool IsRewardVideoReady()
    {
        if (!Android2Unity.InAndroid && !Android2Unity.InIPhone)
        {
            return false;
        }
        return GDT_Android.Ins.IsRewardVideoReady();
    }

    public void ShowRewardVideo(ADType adType, Callback cb)
    {
        this.nowADType = adType;
        if (adType == ADType.None)
        {
            Debug.Log("调用了没有配置的广告！");
            return;
        }

        // In the Windows editor the reward is granted at once with no ad, and only the season-pass
        // task is counted, not the finish report.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (cb != null)
            {
                cb();
            }
            MgrSeasonPass.Broadcast(MgrSeasonPass.TaskType.AdPlay);
            return;
        }

        // Clearing both flags first keeps flags left by an earlier ad from firing this callback.
        needCheckCB = false;
        needUseCB = false;
        RewardCallback = cb;

        if (IsRewardVideoReady())
        {
            if (isShowing)
            {
                return;
            }
            isShowing = true;
            ShowRewardVideo(nowADType);
        }
        else
        {
            if (!BaseWndSingleton<WndNewHint, WneNewHintMono>.Instance.isOpen)
            {
                BaseWndSingleton<WndNewHint, WneNewHintMono>.Instance.Show(2092);
            }
        }
    }

    private void ShowRewardVideo(ADType type)
    {
        ReportADEvent();
        GDT_Android.Ins.ShowCustomVideo(type);
    }

    //只有广告成功播放之后才有回调
    public void OnRewardVideoClose()
    {
        if (Android2Unity.InAndroid || Android2Unity.InIPhone)
        {
            needUseCB = true;
            isShowing = false;
        }
    }

    //到服务器查到ADid为null的时候
    public void OnLoadFailed()
    {
        isShowing = false;
        if (Android2Unity.InAndroid || Android2Unity.InIPhone)
        {
            LoadAdAndCheck(3f);
        }
    }

    public void LoadAdAndCheck(float delay = 0)
    {
        // The coroutine is started by name so StopCoroutine with the same name can cancel it,
        // keeping at most one polling loop.
        StopCoroutine(Method_LoadAD);
        StartCoroutine(Method_LoadAD, delay);
    }

    //播放广告失败
    public void OnPlayFailed()
    {
        InADS = false;
        isShowing = false;
        BaseWndSingleton<WndNewHint, WneNewHintMono>.Instance.Show(2092);
    }

    //广告播放完成
    public void OnRewardCompleted()
    {
        isShowing = false;
        needCheckCB = true;
    }

    /// <summary>
    /// 重新尝试获取广告
    /// </summary>
    /// <returns></returns>
    private IEnumerator IE_LoadAD(float f)
    {
        DebugGame.Log(f + "秒后重新check广告");
        // Realtime waits ignore Time.timeScale, so polling continues while the game is paused; the
        // loop only checks readiness every 4 seconds until a video is ready.
        yield return new WaitForSecondsRealtime(f);
        if (Android2Unity.InAndroid || Android2Unity.InIPhone)
        {
            while (!IsRewardVideoReady())
            {
                DebugGame.Log("尝试加载广告。。");
                yield return new WaitForSecondsRealtime(4);
            }
        }
    }

    private void ReportADEvent()
    {
        EventReportManager.Ins.Report(ReportType.Ads_Play);
        EventReportManager.Ins.ReportAdsCountByType(nowADType);

        // LoginDays 0 reports AdsPlay_Day1 and LoginDays 6 reports AdsPlay_Day7; from 7 on no
        // per-day event is sent.
        int adDay = PlayerPrefs.GetInt("LoginDays", 0) + 1;
        if (adDay <= 7)
        {
            EventReportManager.Ins.ReportTapDB("AdsPlay_Day" + adDay, new KeyValuePair<string, object>("param", 1));
        }
    }
    /// <summary>
    /// On resume the showing flag is reset and polling restarts after 0.1 s, but only once the SDK
    /// has initialised.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            DebugGame.Log("回到游戏，核对广告状态");
            isShowing = false;
            if (Android2Unity.SDK_InitDown)
            {
                StopCoroutine(Method_LoadAD);
                StartCoroutine(Method_LoadAD, 0.1f);
            }
        }
    }
}
