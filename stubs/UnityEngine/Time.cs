// Stand-in for Unity's UnityEngine.Time (a fixed frame step set by Engine, so runs repeat).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_TimeScale = 1f;
        internal static double s_Time, s_Unscaled, s_FixedTime;
        internal static float s_FrameDelta;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Follows the fixed unscaled frame steps, not the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            s_Unscaled += step;
            deltaTime = s_FrameDelta = step * s_TimeScale;
            s_Time += s_FrameDelta;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_FixedTime = 0;
            deltaTime = unscaledDeltaTime = s_FrameDelta = 0f;
            fixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            frameCount = 0;
        }
    }
}
