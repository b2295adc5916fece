// Host side of the engine stand-in (not Unity API), core part: paths, screen size, the frame loop
// (Step, RunUntil, RunFor) and Reset. Other parts of the stand-in add their own partial files.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        static string s_DataPath, s_PersistentDataPath, s_StreamingAssetsPath, s_TemporaryCachePath;

        /// <summary>Application.dataPath: the Assets folder (default: "Assets" beside the running program).</summary>
        public static string DataPath
        {
            get { return s_DataPath ?? Path.Combine(AppContext.BaseDirectory, "Assets"); }
            set { s_DataPath = value; }
        }
        /// <summary>Application.persistentDataPath (default: "persistent" beside the program); created on first use.</summary>
        public static string PersistentDataPath
        {
            get { return Ensure(s_PersistentDataPath ?? Path.Combine(AppContext.BaseDirectory, "persistent")); }
            set { s_PersistentDataPath = value; }
        }
        /// <summary>Application.streamingAssetsPath (default: DataPath/StreamingAssets).</summary>
        public static string StreamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? Path.Combine(DataPath, "StreamingAssets"); }
            set { s_StreamingAssetsPath = value; }
        }
        /// <summary>Application.temporaryCachePath (default: PersistentDataPath/../cache); created on first use.</summary>
        public static string TemporaryCachePath
        {
            get { return Ensure(s_TemporaryCachePath ?? Path.Combine(Path.GetDirectoryName(PersistentDataPath.TrimEnd('/', '\\')) ?? ".", "cache")); }
            set { s_TemporaryCachePath = value; }
        }
        static string Ensure(string dir)
        {
            try { Directory.CreateDirectory(dir); } catch (IOException) { }
            return dir;
        }

        /// <summary>Screen.width / Screen.height in pixels.</summary>
        public static int ScreenWidth { get; set; } = 1080;
        public static int ScreenHeight { get; set; } = 1920;
        /// <summary>Simulated length of one frame in seconds (Time.deltaTime at timeScale 1).</summary>
        public static float FrameSeconds { get; set; } = 1f / 30f;

        /// <summary>Raised at the start of every Step, after time advances and before Start/Update.</summary>
        public static event Action FrameStarting;
        /// <summary>Raised by Reset after every object is destroyed, so each part clears its static state.</summary>
        public static event Action Resetting;

        static int s_Depth;

        /// <summary>Runs one frame: time, FrameStarting, Start, Update, coroutines, Invoke, LateUpdate, end of frame, destroys.</summary>
        public static void Step()
        {
            if (s_Depth > 0) throw new InvalidOperationException("Engine.Step called from inside a frame");
            s_Depth++;
            try
            {
                Time.Advance(FrameSeconds);
                Action starting = FrameStarting;
                if (starting != null)
                    foreach (Action a in starting.GetInvocationList())
                    {
                        try { ((Action)a)(); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                Runtime.Frame();
            }
            finally { s_Depth--; }
        }

        /// <summary>Runs frames until <paramref name="condition"/> holds (checked before each frame) or
        /// <paramref name="seconds"/> of wall-clock time pass; sleeps ~1 ms between frames. True if it held.</summary>
        public static bool RunUntil(Func<bool> condition, double seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                if (condition()) return true;
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Step();
                Thread.Sleep(1);
            }
        }

        /// <summary>Runs as many frames as make up <paramref name="simulatedSeconds"/> of simulated time (at least one).</summary>
        public static void RunFor(double simulatedSeconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(simulatedSeconds / FrameSeconds - 1e-6));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Destroys every object, clears pending work and loaded resources, resets Time, raises Resetting.</summary>
        public static void Reset()
        {
            Runtime.ResetAll();
            Time.ResetAll();
            QuitRequested = false;
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Action resetting = Resetting;
            if (resetting != null)
                foreach (Action a in resetting.GetInvocationList())
                {
                    try { ((Action)a)(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour; Application.Quit calls it too.</summary>
        public static void Quit() { Runtime.Broadcast("OnApplicationQuit", null); QuitRequested = true; }
        /// <summary>True once Application.Quit (or Quit) was called; the host decides what to do.</summary>
        public static bool QuitRequested { get; set; }
    }
}
