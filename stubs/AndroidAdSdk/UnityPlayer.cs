// Plain stand-in for the Java side of the Android player and its rewarded-ad SDK: Unity's com.unity3d.player.UnityPlayer
// (currentActivity, UnitySendMessage) and the activity's ad methods that the game calls. No real ads are shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        private static UnityPlayerActivity _activity;

        public static UnityPlayerActivity currentActivity { get; } = new UnityPlayerActivity();

        /// <summary>Calls the method of the named GameObject with the message, on the next frame, as Unity does.</summary>
        public static void UnitySendMessage(string gameObject, string methodName, string message)
        {
            JavaThread.Post(0f, () => GameObject.Find(gameObject)?.SendMessage(methodName, message));
        }
    }

    /// <summary>
    /// The activity's ad calls. A rewarded video loads after the SDK starts and after each show; a show plays for
    /// VideoSeconds (real time), then sends the completed and the closed callbacks to Receiver.
    /// </summary>
    public class UnityPlayerActivity
    {
        /// <summary>Host settings: whether loads find an ad (none unless a test sets it), whether a show fails, how long a
        /// video plays, the device id, and the GameObject the SDK's callbacks go to.</summary>
        public static bool AdsFill;
        public static bool PlayError;
        public static float VideoSeconds = 1f;
        public static string Imei = "860000000000001";
        public static string Receiver = "GDT_SDK_Manager";

        private bool _rewardReady;
        private bool _ittReady;

        public void ADS_SDK_Init()
        {
            Send("OnSDKInitDown", "ok");
            LoadADCustom("0");
        }

        public void LoadADCustom(string type)
        {
            _rewardReady = AdsFill;
            Send(AdsFill ? "OnRewardVideoLoadSuccess" : "OnRewardVideoLoadFailed", type);
        }

        public void LoadIttAD()
        {
            _ittReady = AdsFill;
        }

        public bool IsRewardVideoReady() => _rewardReady;
        public bool IsCustomVideoReady(string type) => _rewardReady;
        public bool IsIttVideoReady() => _ittReady;
        public string GetIMEI() => Imei;

        public void ShowAD() => ShowCustomAD("0");

        public void ShowCustomAD(string type)
        {
            if (PlayError || !_rewardReady)
            {
                Send("OnRewardVideoError", PlayError ? "play error" : "no ad loaded");
                return;
            }
            _rewardReady = false;
            JavaThread.Post(VideoSeconds, () =>
            {
                Send("OnRewardVideoPlayCompleted", type);
                Send("OnRewardVideoClose", type);
                LoadADCustom(type);
            });
        }

        public void ShowItt()
        {
            if (!_ittReady)
            {
                Send("OnIttVideoError", "no ad loaded");
                return;
            }
            _ittReady = false;
            JavaThread.Post(VideoSeconds, () => Send("OnIttVideoClose", ""));
        }

        /// <summary>Activity.finish: the player quits.</summary>
        public void finish() => Application.Quit();

        private static void Send(string method, string message) => UnityPlayer.UnitySendMessage(Receiver, method, message);
    }

    /// <summary>Runs the Java side's delayed work from a hidden object, on real time.</summary>
    internal class JavaThread : MonoBehaviour
    {
        private static JavaThread _thread;
        private readonly List<(float due, Action work)> _work = new List<(float, Action)>();

        /// <summary>Runs work after delay seconds; the hidden object is made again after an engine reset.</summary>
        internal static void Post(float delay, Action work)
        {
            if (_thread == null)
            {
                _thread = new GameObject("[AndroidJava]").AddComponent<JavaThread>();
                DontDestroyOnLoad(_thread.gameObject);
            }
            _thread._work.Add((Time.unscaledTime + delay, work));
        }

        private void Update()
        {
            foreach ((float due, Action work) item in _work.ToArray())
            {
                if (item.due <= Time.unscaledTime)
                {
                    _work.Remove(item);
                    item.work();
                }
            }
        }
    }
}
