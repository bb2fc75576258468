// Stand-in for Unity's PlayerPrefs, JsonUtility, Resources, WWW, AsyncOperation and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    // Kept in a file under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
        }

        static Store s_Store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (s_Store == null)
                    s_Store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
                return s_Store;
            }
        }

        internal static void Unload() { s_Store = null; }

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_Store));
        }

        public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
    }

    // Unity's rules: public and [SerializeField] fields of serializable types; object references are left out.
    public static class JsonUtility
    {
        class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Fields that hold an Object, or an array or list of them, are dropped from the
                // JSON entirely here, whereas Unity writes each such reference as an object
                // holding its instanceID.
                return Serialization.Fields(objectType)
                    .Where(f => !RefersToObject(f.FieldType) && !(typeof(Object).IsAssignableFrom(f.DeclaringType) && f.DeclaringType.Assembly == typeof(Object).Assembly))
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.ValueProvider = new Defaulting(p.ValueProvider, ((FieldInfo)member).FieldType);
                return p;
            }

            // Unity writes a null string, list or [Serializable] object as "", [] or the object with its defaults.
            class Defaulting : IValueProvider
            {
                readonly IValueProvider m_Inner;
                readonly Type m_Type;
                public Defaulting(IValueProvider inner, Type type) { m_Inner = inner; m_Type = type; }
                public object GetValue(object target) { return m_Inner.GetValue(target) ?? Serialization.NewDefault(m_Type); }
                public void SetValue(object target, object value) { m_Inner.SetValue(target, value); }
            }

            static bool RefersToObject(Type t)
            {
                if (t.IsArray) t = t.GetElementType();
                else if (t.IsGenericType) t = t.GetGenericArguments()[0];
                return typeof(Object).IsAssignableFrom(t);
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Activator.CreateInstance(type, true);
            JsonConvert.PopulateObject(json, obj, s_Settings);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
        }
    }

    // Assets registered by the host (Engine.RegisterResource), by path without extension.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        static IEnumerable<Object> Under(string path, Type type)
        {
            path = path.Trim('/');
            return s_Assets.Where(p => path.Length == 0 || p.Key == path || p.Key.StartsWith(path + "/"))
                .Select(p => p.Value).Where(o => Object.IsAlive(o) && type.IsInstanceOfType(o));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            // One asset is held per path here, so a path whose asset is of another type gives
            // null, while Unity can pick the matching one among several assets sharing that path.
            return s_Assets.TryGetValue(path.Trim('/'), out o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance) { return Under(path, systemTypeInstance).ToArray(); }
        public static T[] LoadAll<T>(string path) where T : Object { return Under(path, typeof(T)).Cast<T>().ToArray(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    // Reads file:// URLs, and jar:file://DIR!/PATH as the file DIR/PATH, at once.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            try
            {
                string path;
                if (url.StartsWith("jar:file://"))
                {
                    // The part after '!' is read as a plain file under DIR, where Unity reads that
                    // entry from inside the archive.
                    var rest = url.Substring("jar:file://".Length);
                    int bang = rest.IndexOf('!');
                    path = bang < 0 ? rest : rest.Substring(0, bang) + "/" + rest.Substring(bang + 1).TrimStart('/');
                }
                else if (url.StartsWith("file://")) path = url.Substring("file://".Length);
                else path = null;
                // Any other scheme, http and https included, ends here with an error, whereas
                // Unity's WWW downloads such URLs over the network.
                if (path == null) error = "Unsupported URL";
                else if (!File.Exists(path)) error = "404 Not Found";
                else bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            bytes = bytes ?? new byte[0];
        }

        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return !isDone; } }
        public void Dispose() { }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }
}
