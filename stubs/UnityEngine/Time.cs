// Stand-in for Unity's UnityEngine.Time (a fixed frame step set by Engine, so runs repeat).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_TimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedUnscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; internal set; }
        internal static float levelLoadTime { get; set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = fixedUnscaledTime = levelLoadTime = 0f;
            fixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            frameCount = 0;
        }
    }
}
