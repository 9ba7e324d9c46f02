// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own clock: each frame moves it by a fixed step (PlayerLoop.FrameStep, 1/60 s by default), scaled
    /// by timeScale for game time, so waits do not depend on the machine's speed.
    /// </summary>
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        private static float s_TimeScale = 1f;
        private static float s_FixedDeltaTime = 1f / 60f;

        /// <summary>Game time in seconds since the start, scaled by timeScale.</summary>
        public static float time
        {
            get { return (float)s_Time; }
        }

        /// <summary>Seconds of game time since the last frame (inside FixedUpdate: fixedDeltaTime).</summary>
        public static float deltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : PlayerLoop.FrameStep * s_TimeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return PlayerLoop.FrameStep; }
        }

        public static float unscaledTime
        {
            get { return (float)s_UnscaledTime; }
        }



        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        /// <summary>Unscaled seconds of the stand-in's clock since the start.</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)s_UnscaledTime; }
        }


        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void Reset()
        {
            s_Time = 0.0;
            s_UnscaledTime = 0.0;
            s_FixedTime = 0.0;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 1f / 60f;
        }
    }
}
