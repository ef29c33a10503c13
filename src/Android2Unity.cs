/*
 * Keeps one scene-surviving object for platform helpers: platform checks, appending text lines to
 * files in persistent storage on Android, a connecting overlay, and quitting through native tools
 * on Android or Application.Quit elsewhere. It also samples network reachability every 60 frames,
 * and its static SDK flag gates the ad polling restart.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;
using System;

/// <summary>
/// 安卓与Unity交互的脚本
/// </summary>
public class Android2Unity : MonoBehaviour
{
    public static Android2Unity instance;
    private static AndroidJavaObject localJavaObject;

    public int defaultApkSize = 96;
    public bool OpenReYunGame;//是否开启热云
    public ChannelName MyChannel;//强制渠道号

    private NetworkReachability lastReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

    private GameObject escHintObj;
    private GameObject offlineHintObj;
    private GameObject onConnectingObj;

    private bool downloadSucceeded = false;

    private int frameCount = 0;

    /// <summary>
    /// Both platform checks are false in the editor, so code gated on them skips native calls
    /// there.
    /// </summary>
    public static bool InAndroid
    {
        get { if (Application.platform == RuntimePlatform.Android) { return true; } return false; }
    }

    public static bool InIPhone
    {
        get { if (Application.platform == RuntimePlatform.IPhonePlayer) { return true; } return false; }
    }


    public static bool SDK_InitDown = false;
    public static int perIndex = 0;//判断有动态数据的时候落地存档

    public static string TxtWritePath
    {
        get { return Application.persistentDataPath; }
    }

    /// <summary>
    /// The first instance persists across scene loads; any later duplicate destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
        }
    }

    void Start()
    {
    }

    void Update()
    {
        // At 60 fps this samples about once a second; a new value only replaces lastReachability.
        frameCount++;
        if (frameCount >= 60)
        {
            frameCount = 0;
            if (lastReachability != Application.internetReachability)
            {
                lastReachability = Application.internetReachability;
            }
        }
    }

    public void WriteTxtLine(string txtName, List<string> saveString)
    {
        if (!InAndroid)
        {
            return;
        }
        // Opening with append set to true adds to an existing file or creates it; each list entry
        // becomes one line.
        StreamWriter sw = new StreamWriter(Path.Combine(TxtWritePath, txtName + ".txt"), true);
        for (int i = 0; i < saveString.Count; i++)
        {
            sw.WriteLine(saveString[i]);
        }
        sw.Close();
    }

    public void WriteTxtLine(string txtName, string saveString)
    {
        if (!InAndroid)
        {
            return;
        }
        StreamWriter sw = new StreamWriter(Path.Combine(TxtWritePath, txtName + ".txt"), true);
        sw.WriteLine(saveString);
        sw.Close();
    }

    //分享文字
    private string GetRandomShareText()
    {
        string s = "一起来玩吧~~~";
        int randomIndex = Random.Range(1, 4);

        return s;
    }

    /// <summary>
    /// 打开无网络提示页
    /// </summary>
    public void OpenConnectingWnd()
    {
        if (onConnectingObj == null)
        {
            // The null check makes repeated calls reuse one overlay; it is spawned at zero scale,
            // so it exists but stays invisible until scaled up.
            GameObject go = Resources.Load<GameObject>("Canvas_OnConnecting");
            onConnectingObj = Instantiate(go);

            onConnectingObj.transform.localScale = Vector3.zero;
            DontDestroyOnLoad(onConnectingObj);
        }
    }

    public void CloseConnectingWnd()
    {
        if (onConnectingObj != null)
        {
            // Once destroyed, a Unity object compares equal to null, so a later open creates a new
            // overlay.
            Destroy(onConnectingObj);
        }
    }


    public void KillUnityActivity(string s)
    {
        Application.Quit();
    }

    /// <summary>
    /// 退出应用程序
    /// </summary>
    public void Quit()
    {
        if (InAndroid)
        {
            MyAndroidTools.Ins.AndroidQuit();
        }
        else
        {
            // The string argument is ignored; any platform other than Android quits through
            // Application.Quit.
            KillUnityActivity("");
        }
    }

}
