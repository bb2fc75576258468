// Stand-in for Unity's serializer: which fields are serialized, their creation on add, and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Unity's rule: instance fields that are public or [SerializeField], not [NonSerialized], not readonly,
        // of a serializable type. The stand-in's own components keep their state in auto-properties, which count too.
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out result)) return result;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool backing = f.DeclaringType.Assembly == typeof(Object).Assembly && f.Name.EndsWith("k__BackingField");
                        if (f.IsNotSerialized || (f.IsInitOnly && !backing)) continue;
                        if (!(f.IsPublic || backing || f.IsDefined(typeof(SerializeField), true))) continue;
                        if (IsSerializableType(f.FieldType)) list.Add(f);
                    }
                return s_Fields[type] = list.ToArray();
            }
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsValueType && t.Assembly == typeof(Object).Assembly || (t.IsSerializable && !t.IsAbstract);
        }

        static bool IsPlainClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !t.IsAbstract
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        // What Unity's serializer leaves in a new object: no null strings, lists, arrays or [Serializable] class fields.
        internal static void InitFields(object obj) { InitFields(obj, 0); }

        static void InitFields(object obj, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (var f in Fields(obj.GetType()))
                if (!f.FieldType.IsValueType && f.GetValue(obj) == null) f.SetValue(obj, NewDefault(f.FieldType, depth));
        }

        // The value Unity's serializer puts in a null field: "", an empty array or list, a new [Serializable] object.
        internal static object NewDefault(Type t, int depth = 0)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (!IsPlainClass(t) || depth >= MaxDepth) return null;
            var v = Activator.CreateInstance(t, true);
            InitFields(v, depth + 1);
            return v;
        }

        internal static void CopyFields(object src, object dst, IDictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, 0));
        }

        static object Copy(object value, IDictionary<Object, Object> map, int depth)
        {
            // A null field is copied as null here, whereas Unity's Instantiate goes through its
            // serializer, so the clone gets "", an empty array or list, or a new [Serializable]
            // object in its place.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            var o = value as Object;
            if ((object)o != null) { Object m; return map != null && map.TryGetValue(o, out m) ? m : o; }
            if (depth > MaxDepth) return null;
            var type = value.GetType();
            var array = value as Array;
            if (array != null)
            {
                var a = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < a.Length; i++) a.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                return a;
            }
            if (value is IList && type.IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) l.Add(Copy(item, map, depth + 1));
                return l;
            }
            // Like Unity, a class without a parameterless constructor is still copied (made without one).
            var copy = type.IsValueType ? RuntimeHelpers.GetObjectValue(value)
                : IsPlainClass(type) ? Activator.CreateInstance(type, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            foreach (var f in Fields(type)) f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
            return copy;
        }
    }

    internal sealed class ReferenceComparer : IEqualityComparer<Object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();
        public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
        public int GetHashCode(Object obj) { return RuntimeHelpers.GetHashCode(obj); }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool hasPosition, Vector3 position, Quaternion rotation, bool worldSpace)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            if (!(original is GameObject || original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                Serialization.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) { PlayerLoop.Send(copy, "Awake"); PlayerLoop.Send(copy, "OnEnable"); }
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            GameObject go;
            PlayerLoop.s_Defer++;
            try
            {
                go = CloneTree(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component) Serialization.CopyFields(pair.Key, pair.Value, map);
                go.name = src.name + "(Clone)";
                var t = go.transform;
                if (!hasPosition && (object)parent == null) { position = src.transform.position; rotation = src.transform.rotation; hasPosition = true; }
                if ((object)parent != null) t.SetParent(parent, worldSpace);
                if (hasPosition) { t.position = position; t.rotation = rotation; }
            }
            finally { PlayerLoop.s_Defer--; }
            PlayerLoop.Sync(go);
            return original is GameObject ? (Object)go : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            foreach (var c in src.m_Components.ToArray())
            {
                if (!Object.IsAlive(c)) continue;
                map[c] = c is Transform && !(c is RectTransform) ? go.transform : go.CreateComponent(c.GetType());
            }
            foreach (var child in src.transform.m_Children.ToArray())
            {
                var cgo = CloneTree(child.gameObject, map);
                cgo.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cgo.transform);
            }
            return go;
        }
    }
}
