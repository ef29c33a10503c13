using UnityEngine;

/// <summary>
/// 安卓工具：通过当前 Activity 调用安卓的方法
/// </summary>
public class MyAndroidTools
{
    public static readonly MyAndroidTools Ins = new MyAndroidTools();

    /// <summary>
    /// 结束 Activity 退出应用
    /// </summary>
    public void AndroidQuit()
    {
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("finish");
    }
}
