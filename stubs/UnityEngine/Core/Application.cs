// Stand-in for UnityEngine.Application, Screen, SystemInfo and their enums (Unity engine): the platform
// is LinuxPlayer, paths and screen size come from UnityEngine.StandIn.Engine, OpenURL prints the URL.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static string dataPath { get { return Engine.DataPath; } }
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return Engine.StreamingAssetsPath; } }
        public static string temporaryCachePath { get { return Engine.TemporaryCachePath; } }
        public static SystemLanguage systemLanguage { get { return Engine.Language; } }
        public static string version { get { return Engine.Version; } }
        public static string productName { get { return "DordeZo"; } }
        public static string identifier { get { return "com.dordezo.app"; } }
        public static string unityVersion { get { return "2018.4.0f1"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) { Console.WriteLine("[Application.OpenURL] " + url); }
        public static void Quit() { Engine.Quit(); }
        public static void Quit(int exitCode) { Engine.Quit(); }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(message, stackTrace, type);
                logMessageReceivedThreaded?.Invoke(message, stackTrace, type);
            }
            catch (Exception) { }
        }
    }

    public static class Screen
    {
        public static int width { get { return Engine.ScreenWidth; } }
        public static int height { get { return Engine.ScreenHeight; } }
        public static float dpi { get; set; } = 440f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Engine.ScreenWidth = width;
            Engine.ScreenHeight = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Engine.DeviceId; } }
        public static string deviceModel { get { return "Linux stand-in"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "none"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
    }
}

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        /// <summary>Application.systemLanguage (default English).</summary>
        public static SystemLanguage Language { get; set; } = SystemLanguage.English;
        /// <summary>Application.version (default "1.0.0").</summary>
        public static string Version { get; set; } = "1.0.0";
        /// <summary>SystemInfo.deviceUniqueIdentifier (default a fixed id).</summary>
        public static string DeviceId { get; set; } = "standin-device-0001";
    }
}
