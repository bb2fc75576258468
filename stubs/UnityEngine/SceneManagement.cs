// Stand-in for Unity's UnityEngine.SceneManagement (scenes are built by code the host registers through Engine).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        public int handle { get { return m_Handle; } }
        public string name { get { return SceneManager.Info(this).name; } }
        public string path { get { return SceneManager.Info(this).path; } }
        public int buildIndex { get { return SceneManager.Info(this).buildIndex; } }
        public bool isLoaded { get { return m_Handle != 0; } }
        public bool IsValid() { return m_Handle != 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            var self = this;
            return GameObject.s_All.Where(go => Object.IsAlive(go) && (object)go.transform.parent == null && go.m_Scene == self).ToArray();
        }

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
            public int buildIndex;
        }

        // Handle 1 is the scene objects are in before the host loads one; -1 holds DontDestroyOnLoad objects.
        internal static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
        internal static Scene s_Active;
        static int s_NextHandle;

        internal static Scene DontDestroyOnLoadScene { get { return new Scene(-1); } }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Scenes[-1] = new SceneInfo { name = "DontDestroyOnLoad", path = "", buildIndex = -1 };
            s_Scenes[1] = new SceneInfo { name = "", path = "", buildIndex = -1 };
            s_NextHandle = 1;
            s_Active = new Scene(1);
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        static SceneManager() { Reset(); }

        internal static SceneInfo Info(Scene s) { SceneInfo i; return s_Scenes.TryGetValue(s.m_Handle, out i) ? i : new SceneInfo { name = null, path = null, buildIndex = -1 }; }

        internal static Scene NewScene(string name)
        {
            int index = Engine.s_SceneNames.IndexOf(name);
            var s = new Scene(++s_NextHandle);
            s_Scenes[s.m_Handle] = new SceneInfo { name = name, path = "Assets/Scenes/" + name + ".unity", buildIndex = index };
            return s;
        }

        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Engine.s_SceneBuilders.Count; } }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;
        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { var h = sceneLoaded; if (h != null) h(s, m); }
        internal static void RaiseUnloaded(Scene s) { var h = sceneUnloaded; if (h != null) h(s); }
        internal static void RaiseActiveChanged(Scene a, Scene b) { var h = activeSceneChanged; if (h != null) h(a, b); }

        public static Scene GetActiveScene() { return s_Active; }
        public static bool SetActiveScene(Scene scene) { if (!scene.IsValid()) return false; s_Active = scene; return true; }
        public static Scene GetSceneByName(string name) { return s_Scenes.Where(p => p.Value.name == name && p.Key > 0).Select(p => new Scene(p.Key)).FirstOrDefault(); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestSceneLoad(sceneName, mode, false); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(Engine.SceneName(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestSceneLoad(sceneName, mode, true); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return LoadSceneAsync(Engine.SceneName(sceneBuildIndex), mode); }
    }
}
