/*
 * Checks the ads manager and the Android bridge on a game booted for Android. Each test starts the
 * SDK, asks for a rewarded video, then counts payouts in _paid and looks through what the game
 * logged in _log. The static switches on UnityPlayerActivity (AdsFill, VideoSeconds, PlayError)
 * decide whether an ad fills, how long it plays and whether it fails. Some tests send the SDK
 * callbacks by hand, or change Application.platform after start-up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class AdsAndAndroidTests : GameTest
{
    private readonly List<string> _log = new List<string>();
    /// <summary>
    /// Raised by the reward callback each test passes, so it counts how many times a reward paid
    /// out.
    /// </summary>
    private int _paid;

    public AdsAndAndroidTests()
    {
        // Set before any boot so the game starts on the Android path; tests that need another
        // platform switch it later.
        Application.platform = RuntimePlatform.Android;
        Application.logMessageReceived += (text, stack, type) => _log.Add(text);
    }

    /// <summary>
    /// The start, which places the SDK bridge and the ads manager and starts the SDK; fill says
    /// whether the SDK finds an ad.
    /// </summary>
    private void StartSdk(bool fill = true)
    {
        UnityPlayerActivity.AdsFill = fill;
        // Cleared before booting, so a true value afterwards can only come from this start-up.
        Android2Unity.SDK_InitDown = false;
        BootAndSetEnglish();
        Host.Run(2);
    }

    private void BootAndSetEnglish()
    {
        Boot();
        GameDataManager.SystemLanguage = "English";
    }

    private void Send(string method) => GameObject.Find("GDT_SDK_Manager").SendMessage(method, "1");

    [Fact]
    public void RewardedAdPaysOnceAfterItPlayed()
    {
        StartSdk();
        Assert.True(Android2Unity.SDK_InitDown);
        Assert.True(AdsManager.instance.IsRewardVideoReady());

        AdsManager.instance.ShowRewardVideo(ADType.Reward, () => _paid++);
        // Showing the video makes it not ready; the last assertion shows it is ready again once
        // the reward has paid.
        Assert.False(AdsManager.instance.IsRewardVideoReady());
        Host.Run(20);
        // Twenty steps do not let the video end, so nothing has paid; the sixty that follow do.
        Assert.Equal(0, _paid);
        Host.Run(60);

        Assert.Equal(1, _paid);
        Assert.Contains("Report ads Reward count 1", _log);
        Assert.Contains("Report Ads_Finish", _log);
        Assert.Equal(1, PlayerPrefs.GetInt("SeasonPassTask_3"));
        Assert.True(AdsManager.instance.IsRewardVideoReady());
    }

    [Fact]
    public void RewardWaitsForBothTheCompletedAndTheClosedCallbacks()
    {
        StartSdk();
        // A very long video keeps the SDK from ending it by itself, so only the callbacks sent by
        // hand count.
        UnityPlayerActivity.VideoSeconds = 1000;
        try
        {
            AdsManager.instance.ShowRewardVideo(ADType.Reward, () => _paid++);
            // A close that comes first pays nothing, because the reward also waits for the
            // completed callback.
            Send("OnRewardVideoClose");
            Host.Run(2);
            Assert.Equal(0, _paid);
            Send("OnRewardVideoPlayCompleted");
            Host.Run(2);
            // The second pair of callbacks must not pay again, so the count stays at one.
            Send("OnRewardVideoPlayCompleted");
            Send("OnRewardVideoClose");
            Host.Run(2);
            Assert.Equal(1, _paid);
        }
        finally
        {
            // Restored because VideoSeconds is static and the other tests read it too.
            UnityPlayerActivity.VideoSeconds = 1;
        }
    }

    [Fact]
    public void AnAdErrorPaysNothingAndHints()
    {
        StartSdk();
        UnityPlayerActivity.PlayError = true;

        AdsManager.instance.ShowRewardVideo(ADType.Reward, () => _paid++);
        Host.Run(60);

        Assert.Equal(0, _paid);
        Assert.Equal("The ad is not ready", WndNewHint.Instance.mono.txtHint.text);
    }

    [Fact]
    public void OffAndroidAndIPhoneTheAdOnlyHints()
    {
        StartSdk();
        // Switched after start-up, so the SDK is running but the show call no longer takes the
        // Android path.
        Application.platform = RuntimePlatform.LinuxPlayer;

        AdsManager.instance.ShowRewardVideo(ADType.Reward, () => _paid++);
        Assert.True(WndNewHint.Instance.isOpen);
        Host.Run(60);

        Assert.Equal(0, _paid);
        Assert.DoesNotContain("Report Ads_Play", _log);
    }

    [Fact]
    public void AndroidBridgeWritesLinesAndAsksTheSdk()
    {
        Android2Unity bridge = new GameObject("Android2Unity").AddComponent<Android2Unity>();
        new GameObject("GDT_SDK_Manager").AddComponent<GDT_Android>();
        string file = Path.Combine(DataPath, "log.txt");

        bridge.WriteTxtLine("log", "a");
        bridge.WriteTxtLine("log", new List<string> { "b", "c" });
        Assert.Equal(new[] { "a", "b", "c" }, File.ReadAllLines(file));
        Assert.Equal(UnityPlayerActivity.Imei, GDT_Android.Ins.GetAndroidIMEI());
        Assert.True(Android2Unity.InAndroid && !Android2Unity.InIPhone);

        Application.platform = RuntimePlatform.IPhonePlayer;
        // On iPhone the write adds nothing, so the file keeps its three lines, and the IMEI comes
        // back empty.
        bridge.WriteTxtLine("log", "d");
        Assert.True(Android2Unity.InIPhone && !Android2Unity.InAndroid);
        Assert.Equal(3, File.ReadAllLines(file).Length);
        Assert.Equal("", GDT_Android.Ins.GetAndroidIMEI());
    }
}
