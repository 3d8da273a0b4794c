// Stand-in for UnityEngine.Time: virtual time advanced by the player loop (1/30 s a frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)(PlayerLoop.s_InFixedStep ? PlayerLoop.s_FixedTime : PlayerLoop.s_Time);
        public static float deltaTime => PlayerLoop.s_InFixedStep ? PlayerLoop.s_FixedDeltaTime : PlayerLoop.s_DeltaTime;
        public static float unscaledTime => (float)PlayerLoop.s_UnscaledTime;
        public static float unscaledDeltaTime => PlayerLoop.s_UnscaledDeltaTime;
        public static int frameCount => PlayerLoop.s_FrameCount;
        // Real time, as the player's own clock runs on within a frame.
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();

        public static float timeScale
        {
            get { return PlayerLoop.s_TimeScale; }
            set
            {
                if (value < 0f) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
                PlayerLoop.s_TimeScale = value;
            }
        }
    }
}
