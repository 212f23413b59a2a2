// Stand-in for the Unity engine (UnityEngine): Time (virtual, advanced by the frames that the host runs),
// Application, Debug (console plus Application.logMessageReceived), Screen, SystemInfo, Input and GUI.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Runtime.time; } }
        public static float deltaTime { get { return Runtime.deltaTime; } }
        public static float unscaledTime { get { return (float)Runtime.unscaledTime; } }
        public static float unscaledDeltaTime { get { return Runtime.unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)Runtime.realtime; } }
        public static float timeScale
        {
            get { return Runtime.timeScale; }
            set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); Runtime.timeScale = value; }
        }
    }

    public enum RuntimePlatform { Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum StackTraceLogType { None, ScriptOnly, Full, Script = ScriptOnly }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static RuntimePlatform currentPlatform = RuntimePlatform.Android;
        internal static SystemLanguage language = SystemLanguage.English;
        internal static string persistentPath, cachePath;
        internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static string bundleIdentifier = "com.example.bubbleshooter";

        internal static void Reset()
        {
            reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            logMessageReceived = null;
            currentPlatform = RuntimePlatform.Android;
            language = SystemLanguage.English;
            assetsPath = null;
            GUI.pressed = null;
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
        }

        public static RuntimePlatform platform { get { return currentPlatform; } }
        public static SystemLanguage systemLanguage { get { return language; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return reachability; } }
        public static string identifier { get { return bundleIdentifier; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        internal static string assetsPath;

        /// <summary>The project's Assets folder: the build folder unless the host gives another.</summary>
        public static string dataPath { get { return assetsPath ?? AppContext.BaseDirectory; } }

        public static string persistentDataPath
        {
            get { return Folder(ref persistentPath, "persistent"); }
        }

        public static string temporaryCachePath
        {
            get { return Folder(ref cachePath, "cache"); }
        }

        static string Folder(ref string path, string kind)
        {
            if (path == null) path = Path.Combine(Path.GetTempPath(), "game-standin", kind);
            Directory.CreateDirectory(path);
            return path;
        }

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) { }

        /// <summary>The stand-in opens no URL.</summary>
        public static void OpenURL(string url) { }
    }

    public static class Debug
    {
        internal static readonly List<Exception> exceptions = new List<Exception>();

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.Raise(text, "", type);
        }

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        public static void LogException(Exception exception)
        {
            exceptions.Add(exception);
            Console.WriteLine("Exception: " + exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() { return Environment.StackTrace; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceVersion { get { return "None"; } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
    }

    public static class GUI
    {
        internal static string pressed;

        /// <summary>True in the OnGUI pass of the frame in which the host pressed the button of this text.</summary>
        public static bool Button(Rect position, string text)
        {
            if (pressed != text) return false;
            pressed = null;
            return true;
        }
    }
}
