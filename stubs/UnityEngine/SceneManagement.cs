// Stand-in for Unity's UnityEngine.SceneManagement (scenes are built by code the host registers through Engine).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        public string name { get { return SceneManager.Info(this).name; } }
        public string path { get { return SceneManager.Info(this).path; } }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene && (Scene)other == this; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal class SceneInfo
        {
            public string name;
            public string path;
        }

        // Handle 1 is the scene objects are in before the host loads one; -1 holds DontDestroyOnLoad objects.
        internal static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
        internal static Scene s_Active;
        static int s_NextHandle;

        internal static Scene DontDestroyOnLoadScene { get { return new Scene(-1); } }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Scenes[-1] = new SceneInfo { name = "DontDestroyOnLoad", path = "" };
            s_Scenes[1] = new SceneInfo { name = "", path = "" };
            s_NextHandle = 1;
            s_Active = new Scene(1);
        }

        static SceneManager() { Reset(); }

        internal static SceneInfo Info(Scene s) { SceneInfo i; return s_Scenes.TryGetValue(s.m_Handle, out i) ? i : new SceneInfo { name = null, path = null }; }

        internal static Scene NewScene(string name)
        {
            var s = new Scene(++s_NextHandle);
            // The path is always made up as Assets/Scenes/<name>.unity here, whereas Unity reports
            // the folder where the scene asset actually lies.
            s_Scenes[s.m_Handle] = new SceneInfo { name = name, path = "Assets/Scenes/" + name + ".unity" };
            return s;
        }

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestSceneLoad(sceneName, mode, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestSceneLoad(sceneName, mode, true); }
    }
}
