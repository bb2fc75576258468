// Stand-in for what the Unity editor and player do around the scripts: the control surface for the host program and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<string> s_SceneNames = new List<string>();
        internal static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static string s_PendingScene;
        static AsyncOperation s_PendingLoad;

        // Seconds of one frame (unscaled); fixed so that runs repeat.
        public static float FrameTime { get; set; } = 1f / 30f;
        public static bool QuitRequested { get { return Application.s_Quitting; } }
        public static string LastOpenedURL { get { return Application.s_LastURL; } }

        // Destroys every object and forgets scenes, resources, input, time and PlayerPrefs' cache; paths stay.
        public static void Reset()
        {
            foreach (var go in GameObject.s_All.ToArray())
                if (Object.IsAlive(go) && (object)go.transform.parent == null) DestroyNow(go);
            GameObject.s_All.Clear();
            foreach (var so in ScriptableObject.s_All.ToArray()) so.m_Destroyed = true;
            ScriptableObject.s_All.Clear();
            s_DestroyQueue.Clear();
            s_SceneNames.Clear();
            s_SceneBuilders.Clear();
            s_PendingScene = null;
            s_PendingLoad = null;
            Resources.s_Assets.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            QualitySettings.Reset();
            LayerMask.ResetNames();
            Random.InitState(0);
            PlayerPrefs.Unload();
            Application.s_Quitting = false;
            Application.s_LastURL = null;
            Screen.width = 1280;
            Screen.height = 720;
            SystemInfo.graphicsShaderLevel = 50;
        }

        public static void SetPaths(string persistentDataPath, string dataPath, string streamingAssetsPath)
        {
            Application.persistentDataPath = persistentDataPath;
            Application.dataPath = dataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
            PlayerPrefs.Unload();
        }

        public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetShaderLevel(int level) { SystemInfo.graphicsShaderLevel = level; }
        public static void SetLayerName(int layer, string name) { LayerMask.s_Names[layer] = name; }

        // A scene: its name (as the game loads it) and the code that builds its objects.
        public static void RegisterScene(string name, Action build)
        {
            if (!s_SceneBuilders.ContainsKey(name)) s_SceneNames.Add(name);
            s_SceneBuilders[name] = build;
        }

        // An asset that Resources.Load/LoadAll find under its path (no extension, '/' separated); a GameObject becomes a prefab.
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject) RegisterPrefab((GameObject)asset);
            Resources.s_Assets[path.Trim('/')] = asset;
        }

        // A prefab is an asset, not a scene object: no scene, no Find, no lifecycle; Instantiate makes scene copies.
        // Objects parented under a prefab become part of it. Build prefabs from CreatePrefab so no script wakes up.
        public static GameObject CreatePrefab(string name) { var go = new GameObject(name); RegisterPrefab(go); return go; }
        public static void RegisterPrefab(GameObject prefab)
        {
            prefab.m_IsAsset = true;
            GameObject.s_All.Remove(prefab);
            foreach (var child in prefab.transform.m_Children) RegisterPrefab(child.gameObject);
        }

        // A listener as the inspector sets it: copied by Instantiate and pointed at the copy's objects.
        // With an argument it is called with that value; without, with the event's own arguments (or none).
        public static void AddPersistentListener(UnityEventBase unityEvent, Object target, string methodName)
        {
            unityEvent.m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Mode = PersistentListenerMode.EventDefined });
        }
        public static void AddPersistentListener(UnityEventBase unityEvent, Object target, string methodName, object argument)
        {
            var call = new PersistentCall { m_Target = target, m_MethodName = methodName };
            if (argument is int) { call.m_Mode = PersistentListenerMode.Int; call.m_IntArgument = (int)argument; }
            else if (argument is float) { call.m_Mode = PersistentListenerMode.Float; call.m_FloatArgument = (float)argument; }
            else if (argument is bool) { call.m_Mode = PersistentListenerMode.Bool; call.m_BoolArgument = (bool)argument; }
            else if (argument is string) { call.m_Mode = PersistentListenerMode.String; call.m_StringArgument = (string)argument; }
            else if (argument is Object) { call.m_Mode = PersistentListenerMode.Object; call.m_ObjectArgument = (Object)argument; }
            else throw new ArgumentException("Unsupported argument type " + argument);
            unityEvent.m_PersistentCalls.Add(call);
        }

        // Input as the device would give it; held keys and buttons stay down until released.
        public static void SetKey(string name, bool down) { if (down) Input.s_Keys.Add(Input.NormalizeKey(name)); else Input.s_Keys.Remove(Input.NormalizeKey(name)); }
        public static void SetKey(KeyCode key, bool down) { SetKey(Input.KeyName(key), down); }
        public static void SetButton(string name, bool down) { if (down) Input.s_Buttons.Add(name); else Input.s_Buttons.Remove(name); }
        public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }
        public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

        public static void Step(int frames) { for (int i = 0; i < frames; i++) Frame(); }

        public static void Frame()
        {
            if (s_PendingScene != null) LoadPendingScene();
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // runtime: TODO FixedUpdate steps (Time.fixedTime), Awake/OnEnable/Start of new components, Update,
            // Invoke, coroutines, LateUpdate, WaitForEndOfFrame, trigger enter/exit, animator and audio state
            DestroyDue();
            Input.EndFrame();
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Mathf.Max(0f, delay)));
        }

        static void DestroyDue()
        {
            var due = s_DestroyQueue.Where(p => p.Value <= Time.time).ToList();
            s_DestroyQueue.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if ((object)go != null)
            {
                foreach (var child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                // runtime: TODO OnDisable/OnDestroy of its components
                foreach (var comp in go.m_Components) comp.m_Destroyed = true;
                var parent = go.transform.m_Parent;
                if ((object)parent != null) parent.m_Children.Remove(go.transform);
                GameObject.s_All.Remove(go);
            }
            else if ((object)c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                // runtime: TODO OnDisable/OnDestroy
                c.gameObject.m_Components.Remove(c);
            }
            else if (obj is ScriptableObject)
            {
                ScriptableObject.s_All.Remove((ScriptableObject)obj);
            }
            obj.m_Destroyed = true;
        }

        internal static string SceneName(int buildIndex) { return buildIndex >= 0 && buildIndex < s_SceneNames.Count ? s_SceneNames[buildIndex] : null; }

        internal static AsyncOperation RequestSceneLoad(string name, LoadSceneMode mode)
        {
            if (name == null || !s_SceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            // runtime: TODO Additive mode; progress over several frames
            s_PendingScene = name;
            s_PendingLoad = new AsyncOperation();
            return s_PendingLoad;
        }

        // A Single load at the start of the next frame: every root outside DontDestroyOnLoad goes, the new scene is built.
        static void LoadPendingScene()
        {
            string name = s_PendingScene;
            var op = s_PendingLoad;
            s_PendingScene = null;
            s_PendingLoad = null;
            var old = SceneManager.GetActiveScene();
            foreach (var go in GameObject.s_All.ToArray())
                if (Object.IsAlive(go) && (object)go.transform.parent == null && go.m_Scene != SceneManager.DontDestroyOnLoadScene) DestroyNow(go);
            SceneManager.s_Scenes.Remove(old.handle);
            SceneManager.RaiseUnloaded(old);
            var scene = SceneManager.NewScene(name);
            SceneManager.s_Active = scene;
            Time.levelLoadTime = Time.time;
            s_SceneBuilders[name]();
            op.progress = 1f;
            op.isDone = true;
            SceneManager.RaiseActiveChanged(old, scene);
            SceneManager.RaiseLoaded(scene, LoadSceneMode.Single);
        }
    }
}
