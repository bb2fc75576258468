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
        internal static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<SceneLoad> s_Loads = new List<SceneLoad>();

        class SceneLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public bool instant;
        }

        // Seconds of one frame (unscaled); fixed so that runs repeat.
        public static float FrameTime { get; set; } = 1f / 30f;
        public static bool QuitRequested { get { return Application.s_Quitting; } }
        public static string LastOpenedURL { get { return Application.s_LastURL; } }

        // Destroys every object (no script is called) and forgets scenes, resources, input, time, the frame step
        // and PlayerPrefs' cache; paths stay.
        public static void Reset()
        {
            foreach (var go in GameObject.s_All.ToArray()) Kill(go);
            foreach (var asset in Resources.s_Assets.Values) if (asset is GameObject) Kill((GameObject)asset);
            GameObject.s_All.Clear();
            foreach (var so in ScriptableObject.s_All.ToArray()) so.m_Destroyed = true;
            ScriptableObject.s_All.Clear();
            PlayerLoop.Reset();
            AudioSource.s_Playing.Clear();
            s_DestroyQueue.Clear();
            s_SceneBuilders.Clear();
            s_Loads.Clear();
            FrameTime = 1f / 30f;
            Physics.Reset();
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
        public static void RegisterScene(string name, Action build) { s_SceneBuilders[name] = build; }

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
        public static void SetButton(string name, bool down) { if (down) Input.s_Buttons.Add(name); else Input.s_Buttons.Remove(name); }
        public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }
        public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }

        // Runs frames: Start of new scripts, FixedUpdate steps (physics, triggers), Update, Invoke, coroutines,
        // animators, LateUpdate, audio, destroys, WaitForEndOfFrame; a pending scene load goes first.
        public static void Step(int frames) { for (int i = 0; i < frames; i++) Frame(); }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            ProcessLoads();
            PlayerLoop.Frame();
            Input.EndFrame();
        }

        // Loads a registered scene now (Single mode), as a finished LoadSceneAsync would; Start runs on the next frame.
        public static void LoadScene(string name)
        {
            if (RequestSceneLoad(name, LoadSceneMode.Single, false) == null) return;
            var load = s_Loads[s_Loads.Count - 1];
            s_Loads.Remove(load);
            LoadNow(load);
        }

        // Runs code that builds objects as a scene holds them: Awake/OnEnable come once it returns.
        public static void Build(Action build)
        {
            PlayerLoop.s_Defer++;
            try { build(); }
            finally { PlayerLoop.s_Defer--; }
            PlayerLoop.SyncAll();
        }

        // Where a UI object is on the screen, in pixels.
        public static Vector2 ScreenPosition(Transform t) { return RectTransformUtility.WorldToScreen(t, t.position); }

        // The alpha that Graphic.CrossFadeAlpha has reached (Unity keeps it in the CanvasRenderer).
        public static float GetAlpha(UI.Graphic graphic) { return graphic.m_CrossFadeAlpha; }
        // The clips an AudioSource is playing as one-shots.
        public static AudioClip[] GetOneShots(AudioSource source) { return source.m_OneShotClips.ToArray(); }

        // Components of type T on active scene objects.
        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in GameObject.s_All.ToArray())
                if (Object.IsAlive(go) && go.activeInHierarchy)
                    foreach (var c in go.m_Components)
                        if (c is T && Object.IsAlive(c)) list.Add((T)c);
            return list;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Mathf.Max(0f, delay)));
        }

        internal static void DestroyDue()
        {
            var due = s_DestroyQueue.Where(p => p.Value <= Time.s_Time + 1e-6).ToList();
            s_DestroyQueue.RemoveAll(p => p.Value <= Time.s_Time + 1e-6);
            foreach (var p in due) DestroyNow(p.Key);
        }

        // OnDisable of the object's active behaviours and OnDestroy of its awoken scripts (children too), then gone.
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.m_Dying) return;
            obj.m_Dying = true;
            var go = obj as GameObject;
            var c = obj as Component;
            if ((object)go != null)
            {
                var tree = go.GetComponentsInChildren<Component>(true);
                foreach (var b in tree.OfType<Behaviour>()) if (b.m_Live) PlayerLoop.Disable(b);
                foreach (var comp in tree) PlayerLoop.Destroying(comp);
                Kill(go);
            }
            else if ((object)c != null)
            {
                if (c is Transform) { obj.m_Dying = false; Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                PlayerLoop.Destroying(c);
                c.gameObject.m_Components.Remove(c);
            }
            else if (obj is ScriptableObject)
            {
                PlayerLoop.Send(obj, "OnDisable");
                PlayerLoop.Send(obj, "OnDestroy");
                ScriptableObject.s_All.Remove((ScriptableObject)obj);
            }
            obj.m_Destroyed = true;
        }

        // Gone without any script being called.
        static void Kill(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToArray()) Kill(child.gameObject);
            foreach (var comp in go.m_Components)
            {
                comp.m_Destroyed = true;
                var mb = comp as MonoBehaviour;
                if ((object)mb == null) continue;
                foreach (var c in mb.m_Coroutines) c.m_Done = true;
                mb.m_Coroutines.Clear();
                mb.m_Invokes.Clear();
            }
            var parent = go.transform.m_Parent;
            if ((object)parent != null) parent.m_Children.Remove(go.transform);
            GameObject.s_All.Remove(go);
            go.m_Destroyed = true;
        }

        // LoadScene takes effect at the start of the next frame; LoadSceneAsync's progress climbs to 0.9 over
        // three frames, and the scene is built on the next (while allowSceneActivation).
        internal static AsyncOperation RequestSceneLoad(string name, LoadSceneMode mode, bool async)
        {
            if (name == null || !s_SceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var load = new SceneLoad { name = name, mode = mode, op = new AsyncOperation(), instant = !async };
            s_Loads.Add(load);
            return load.op;
        }

        static void ProcessLoads()
        {
            if (s_Loads.Count == 0) return;
            var load = s_Loads[0];
            if (!load.instant && load.op.progress < 0.9f) { load.op.progress = Mathf.Min(0.9f, load.op.progress + 0.3f); return; }
            if (!load.op.allowSceneActivation) return;
            s_Loads.RemoveAt(0);
            LoadNow(load);
        }

        // Single: every root outside DontDestroyOnLoad goes, the new scene is built and becomes the active one.
        static void LoadNow(SceneLoad load)
        {
            var old = SceneManager.GetActiveScene();
            if (load.mode == LoadSceneMode.Single)
            {
                foreach (var go in GameObject.s_All.ToArray())
                    if (Object.IsAlive(go) && (object)go.transform.parent == null && go.m_Scene != SceneManager.DontDestroyOnLoadScene) DestroyNow(go);
                foreach (var handle in SceneManager.s_Scenes.Keys.Where(h => h > 0).ToList()) SceneManager.s_Scenes.Remove(handle);
            }
            var scene = SceneManager.NewScene(load.name);
            SceneManager.s_Active = scene;
            Build(() => s_SceneBuilders[load.name]());
            if (load.mode == LoadSceneMode.Additive) SceneManager.s_Active = old;
            load.op.progress = 1f;
            load.op.isDone = true;
        }
    }
}
