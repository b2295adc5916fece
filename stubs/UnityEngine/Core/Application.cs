// Stand-in for UnityEngine.Application, Screen and their enums (Unity engine): the platform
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

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whatever machine it runs on, whereas Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return Engine.StreamingAssetsPath; } }
        public static string temporaryCachePath { get { return Engine.TemporaryCachePath; } }
        public static SystemLanguage systemLanguage { get { return Engine.Language; } }
        public static string version { get { return Engine.Version; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only writes the URL to the console, whereas Unity passes it to the system to be opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application.OpenURL] " + url); }
        public static void Quit() { Engine.Quit(); }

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
        /// <summary>The Android channel (ChannelConstants.UmengChannel through the Java bridge); default none.</summary>
        public static string Channel { get; set; }
    }
}
