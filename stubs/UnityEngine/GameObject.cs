// Stand-in for Unity's UnityEngine.GameObject (components, activity, tag, layer, scene membership).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal Scene m_Scene;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Scene = SceneManager.GetActiveScene();
            m_Transform = (Transform)CreateComponent(typeof(Transform));
            s_All.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }

        /// <summary>
        /// Any string is accepted here, and null or empty becomes Untagged, while Unity rejects a
        /// tag that is not defined in the tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
        /// <summary>
        /// Any int is stored in this stub, while Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && ((object)m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            PlayerLoop.Sync(this);
        }

        // Creates the component without lifecycle calls (used by AddComponent and Instantiate).
        internal Component CreateComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            if (c is Transform t && (object)m_Transform != null) m_Transform.ReplaceWith(t);
            else m_Components.Add(c);
            Serialization.InitFields(c);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || (componentType == typeof(RectTransform) && m_Transform is RectTransform))
                return null;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && (object)GetComponent(req) == null) AddComponent(req);
            var c = CreateComponent(componentType);
            var b = c as Behaviour;
            if ((object)b != null && !m_IsAsset && PlayerLoop.s_Defer == 0 && activeInHierarchy) PlayerLoop.Wake(b);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal IEnumerable<Component> Live { get { return m_Components.Where(IsAlive); } }

        public Component GetComponent(Type type) { return Live.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type) { return Live.Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponents<T>() { return Live.OfType<T>().ToArray(); }

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in m_Transform.m_Children.ToArray())
                foreach (var go in child.gameObject.Descendants(includeInactive))
                    yield return go;
        }

        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (var t = m_Transform; (object)t != null; t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return Descendants(includeInactive).Select(go => go.GetComponent(type)).FirstOrDefault(c => (object)c != null);
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Descendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            return Ancestors(includeInactive).Select(go => go.GetComponent(type)).FirstOrDefault(c => (object)c != null);
        }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Ancestors(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray(); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array in this stub, while Unity throws for a tag that
            // is not defined.
            return s_All.Where(go => IsAlive(go) && go.m_Tag == tag && go.activeInHierarchy).ToArray();
        }

        // By name, or by a path from a root ("Root/Child/Leaf"); active objects only.
        public static GameObject Find(string name)
        {
            foreach (var go in s_All.ToArray())
            {
                if (!IsAlive(go) || !go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0) { if (go.name == name) return go; continue; }
                var path = name.TrimStart('/');
                var rootName = path.Split('/')[0];
                if ((object)go.m_Transform.m_Parent != null || go.name != rootName) continue;
                var t = path == rootName ? go.m_Transform : go.m_Transform.Find(path.Substring(rootName.Length + 1));
                if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
