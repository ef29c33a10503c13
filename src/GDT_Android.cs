using UnityEngine;

/// <summary>
/// Bridge from Unity to the Android activity's ad methods; every call is skipped off Android, and
/// the callbacks below are entered by name from the Java side.
/// </summary>
public class GDT_Android : MonoBehaviour
{
    public static GDT_Android Ins;
    /// <summary>
    /// The current Unity activity, fetched once and shared by every instance.
    /// </summary>
    static AndroidJavaObject localJavaObject;
    void Awake()
    {
        // The first instance to wake keeps Ins; later ones still run but are not registered.
        if (Ins == null)
        {
            Ins = this;
        }
        if (Android2Unity.InAndroid)
        {
            if (localJavaObject == null)
                localJavaObject = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// 显示广告视频
    /// </summary>
    public void ShowRewardVideo()
    {
        if (Android2Unity.InAndroid)
        {
            localJavaObject.Call("ShowAD");
        }
    }
    /// <summary>
    /// 显示itt广告视频
    /// </summary>
    public void ShowIttVideo()
    {
        if (Android2Unity.InAndroid)
        {
            localJavaObject.Call("ShowItt");
        }
    }
    /// <summary>
    /// 通过不同类型播放不同视频
    /// </summary>
    /// <param name="type"></param>
    public void ShowCustomVideo(ADType type)
    {
        if (Android2Unity.InAndroid)
        {
            // The ad type is passed to Java as its integer value in string form.
            localJavaObject.Call("ShowCustomAD", ((int)type).ToString());
        }
    }
    /// <summary>
    /// 初始化广告SDK
    /// </summary>
    public void ADS_SDK_Init()
    {
        if (Android2Unity.InAndroid)
        {
            localJavaObject.Call("ADS_SDK_Init");
        }
    }
    /// <summary>
    /// 通过广告类型 加载不同广告视频
    /// </summary>
    /// <param name="adType"></param>
    public void LoadCustomRewardVideo(ADType adType)
    {
        // Skips reloading when an ad of this type is already loaded.
        if (IsCustomVideoReady(adType))
        {
            DebugGame.Log("广告已经准备好了：" + adType.ToString());
            return;
        }
        if (Android2Unity.InAndroid)
        {
            localJavaObject.Call("LoadADCustom", ((int)adType).ToString());
        }
    }
    /// <summary>
    /// 加载itt广告视频
    /// </summary>
    public void LoadIttVideo()
    {
        if (IsIttVideoReady())
        {
            DebugGame.Log("itt广告已经准备好了");
            return;
        }
        if (Android2Unity.InAndroid)
        {
            localJavaObject.Call("LoadIttAD");
        }
    }
    /// <summary>
    /// 普通广告是否准备好
    /// </summary>
    /// <returns></returns>
    public bool IsRewardVideoReady()
    {
        if (Android2Unity.InAndroid)
        {
            return localJavaObject.Call<bool>("IsRewardVideoReady");
        }
        return false;
    }
    /// <summary>
    /// itt广告是否准备好
    /// </summary>
    /// <returns></returns>
    public bool IsIttVideoReady()
    {
        if (Android2Unity.InAndroid)
        {
            return localJavaObject.Call<bool>("IsIttVideoReady");
        }
        return false;
    }
    /// <summary>
    /// 自定义广告准备是否准备好
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsCustomVideoReady(ADType type)
    {
        if (Android2Unity.InAndroid)
        {
            return localJavaObject.Call<bool>("IsCustomVideoReady", ((int)type).ToString());
        }
        return false;
    }
    /// <summary>
    /// 获取安卓唯一IMEI
    /// </summary>
    /// <returns></returns>
    public string GetAndroidIMEI()
    {
        // Returns an empty string off Android.
        string result = "";
        if (Android2Unity.InAndroid)
        {
            result = localJavaObject.Call<string>("GetIMEI");
        }
        return result;
    }
    #region 回调

    /// <summary>
    /// 广告SDK 初始化回调
    /// </summary>
    /// <param name="s"></param>
    public void OnSDKInitDown(string s)
    {
        DebugGame.Log("广告初始化完成！" + s);
        Android2Unity.SDK_InitDown = true;
        // Once the SDK is up, ad loading starts with no delay.
        AdsManager.instance.LoadAdAndCheck(0);
    }

    /// <summary>
    /// 广告录制正常退出回调
    /// </summary>
    /// <param name="s"></param>
    public void OnRewardVideoPlayCompleted(string s)
    {
        DebugGame.Log("观看完广告了！" + s);
        AdsManager.instance.OnRewardCompleted();
    }
    /// <summary>
    /// 广告录制却没退出回调
    /// </summary>
    /// <param name="s"></param>
    public void OnRewardVideoClose(string s)
    {
        DebugGame.Log("关闭广告了！" + s);
        AdsManager.instance.OnRewardVideoClose();
    }
    /// <summary>
    /// 广告出现error
    /// </summary>
    /// <param name="s"></param>
    public void OnRewardVideoError(string s)
    {
        DebugGame.Log("广告出错：" + s);
        AdsManager.instance.OnPlayFailed();
        // After a playback error the failure is reported first, then a reload is requested after
        // 2 seconds.
        AdsManager.instance.LoadAdAndCheck(2);
    }
    /// <summary>
    /// 广告加载失败
    /// </summary>
    /// <param name="s"></param>
    public void OnRewardVideoLoadFailed(string s)
    {
        DebugGame.Log("广告加载失败回调：" + s);
        AdsManager.instance.OnLoadFailed();
    }
    /// <summary>
    /// 广告加载成功
    /// </summary>
    /// <param name="s"></param>
    public void OnRewardVideoLoadSuccess(string s)
    {
        DebugGame.Log("广告加载成功！" + s);
    }
    /// <summary>
    /// itt关闭
    /// </summary>
    /// <param name="s"></param>
    public void OnIttVideoClose(string s)
    {
        DebugGame.Log("关闭itt广告了！" + s);
        // Closing the itt ad reuses the reward-video close handling.
        AdsManager.instance.OnRewardVideoClose();
    }
    /// <summary>
    /// itt广告出现error
    /// </summary>
    /// <param name="s"></param>
    public void OnIttVideoError(string s)
    {
        DebugGame.Log("itt广告出错：" + s);
        // An itt error only requests a reload after 3 seconds; no failure is reported.
        AdsManager.instance.LoadAdAndCheck(3);
    }
    #endregion
}
