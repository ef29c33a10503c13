// Plain stand-in for the Unity engine: Screen, Application, SystemInfo, Debug and their enums.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>A fixed portrait phone screen.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 440f;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string _persistentDataPath;

        /// <summary>A setting; by default the machine's own kind of player.</summary>
        public static RuntimePlatform platform { get; set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>A setting; by default $GAME_DATA_PATH or "GameData" under the current directory. Created on use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(_persistentDataPath))
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    _persistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "GameData") : env;
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set => _persistentDataPath = value;
        }

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        /// <summary>
        /// Fixed in this stub; Unity reports false for isPlaying outside Play mode and true for
        /// isEditor inside the Editor.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        /// <summary>
        /// Fixed in this stub, unlike Unity, which reads it from the player settings.
        /// </summary>
        public static string version => "1.0";
        public static string identifier => "com.game.app";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Always the local network in this stub, unlike Unity, which reports the device's actual
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>A setting; English by default.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static event LogCallback logMessageReceived;

        public static void Quit() => Host.QuitRequested = true;
        /// <summary>
        /// The exit code is ignored in this stub; only the flag is set, while Unity ends the player
        /// with that code.
        /// </summary>
        public static void Quit(int exitCode) => Host.QuitRequested = true;

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which opens the URL in the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
            {
                return;
            }
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[Error] logMessageReceived handler failed: " + e);
            }
        }

        internal static void ClearLogHandlers() => logMessageReceived = null;
    }

    public static class SystemInfo
    {
        private static string _deviceId;

        /// <summary>Stable per machine and user: a SHA-1 of the machine and user names, in hex.</summary>
        public static string deviceUniqueIdentifier => _deviceId ??= Convert.ToHexString(
            SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();

        public static string deviceModel => "PC";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string graphicsDeviceName => "Null Device";
    }

    /// <summary>Writes "[Log] msg", "[Warning] msg" or "[Error] msg" to the console and raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; in Unity it is true only in development builds and in the
        /// Editor.
        /// </summary>
        public static bool isDebugBuild => true;

        private static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message?.ToString() ?? "Null";
            string tag = type == LogType.Log ? "Log" : type == LogType.Warning ? "Warning" : "Error";
            Console.Out.WriteLine($"[{tag}] {text}");
            Application.RaiseLog(text, stackTrace, type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is dropped by every overload in this stub; Unity uses it to highlight
        /// the object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, exception?.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => LogFormat(format, args);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarningFormat(format, args);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogErrorFormat(format, args);

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message);
            }
        }

        public static void Assert(bool condition, object message, Object context) => Assert(condition, message);

        /// <summary>
        /// These draw nothing in this stub; in Unity they draw lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
        {
        }
    }
}
