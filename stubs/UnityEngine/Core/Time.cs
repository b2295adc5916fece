// Stand-in for UnityEngine.Time (Unity engine): simulated time; every frame (Engine.Step) advances
// it by Engine.FrameSeconds (scaled by timeScale for the scaled values).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// This value only advances per simulated frame, like unscaledTime, whereas Unity reads the
        /// real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float seconds)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = seconds;
            s_DeltaTime = seconds * timeScale;
            s_UnscaledTime += seconds;
            s_Time += s_DeltaTime;
        }
        internal static void ResetAll()
        {
            s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
