// Stand-in for Unity's UnityEngine.Application, Screen, QualitySettings and SystemInfo (values set by the host).

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static string persistentDataPath { get; internal set; } = "";
        public static string dataPath { get; internal set; } = "";
        public static string streamingAssetsPath { get; internal set; } = "";
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        public static event LogCallback logMessageReceived;
        internal static void Log(string condition, string stackTrace, LogType type) { var h = logMessageReceived; if (h != null) h(condition, stackTrace, type); }

        internal static bool s_Quitting;
        internal static string s_LastURL;

        /// <summary>
        /// This only sets s_Quitting and the program keeps running, whereas Unity's Quit shuts down
        /// a built player.
        /// </summary>
        public static void Quit() { s_Quitting = true; }
        /// <summary>
        /// This only records and logs the URL, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { s_LastURL = url; Debug.Log("OpenURL: " + url); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; } = true;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

        /// <summary>
        /// This applies the new size at once and ignores preferredRefreshRate, whereas in Unity the
        /// change takes effect at the end of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int s_Level = 2;

        public static string[] names { get { return new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; } }
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static int vSyncCount { get; set; } = 1;
        internal static void Reset() { s_Level = 2; vSyncCount = 1; }
    }

    public static class SystemInfo
    {
        public static int graphicsShaderLevel { get; internal set; } = 50;
    }
}
