// Stand-in for Unity's UnityEngine.Object and ScriptableObject (identity, null comparison, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        internal readonly int m_InstanceID = --s_NextInstanceID;
        internal bool m_Destroyed, m_Dying;
        string m_Name = "";

        public string name
        {
            get { var c = this as Component; return (object)c != null ? c.gameObject.name : m_Name; }
            set { var c = this as Component; if ((object)c != null) c.gameObject.name = value; else m_Name = value ?? ""; }
        }

        public int GetInstanceID() { return m_InstanceID; }

        public override int GetHashCode() { return m_InstanceID; }
        public override bool Equals(object other) { var o = other as Object; return (object)o == null && other != null ? false : this == o; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsAlive(Object o) { return (object)o != null && !o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !IsAlive(x), yNull = !IsAlive(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (IsAlive(obj)) Engine.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null) go.transform.root.gameObject.m_Scene = SceneManagement.SceneManager.DontDestroyOnLoadScene;
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity, false); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation, true); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, position, rotation, true); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        // Scene objects on active GameObjects (enabled or not), in creation order; then live ScriptableObjects.
        public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T), false).Cast<T>().ToArray(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindAll(typeof(T), false).FirstOrDefault(); }

        static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in GameObject.s_All.ToArray())
            {
                if (!IsAlive(go) || !(includeInactive || go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToArray())
                    if (IsAlive(c) && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var so in ScriptableObject.s_All.ToArray())
                if (IsAlive(so) && type.IsInstanceOfType(so)) yield return so;
        }
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_All = new List<ScriptableObject>();

        public ScriptableObject() { s_All.Add(this); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.InitFields(so);
            so.name = "";
            PlayerLoop.Send(so, "Awake");
            PlayerLoop.Send(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
