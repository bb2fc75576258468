/*
 * Writes objects to files with BinaryFormatter and reads them back. Each Save variant has a
 * matching Load variant that must be given the same surrogate setup, because a stream written with
 * surrogates has to be read with them. Save and Load return default(T) when the file is missing.
 * Only the Unity-data pair catches exceptions and logs them; the others let them reach the caller.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using UnityEngine;

static public class DataPrefs
{
    static public void Save(string path, object data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create truncates any existing file, so a failed Serialize can leave a partial
        // file behind.
        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            formatter.Serialize(fs, data);
        }
    }

    static public T Load<T> (string path)
    {
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                // Serialization or cast errors are not caught here; only a missing file is turned
                // into default(T).
                return (T)formatter.Deserialize(fs);
            }
        }

        return default(T);
    }

    static public void SaveWithUnityData(string path, object data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        SurrogateSelector selector = new SurrogateSelector();
        // The Vector3, Vector2 and Quaternion surrogates decide how those Unity types are written.
        // LoadWithUnityData registers the same three, so data saved here must be read there.
        selector.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), new SurrogateVector3());
        selector.AddSurrogate(typeof(Vector2), new StreamingContext(StreamingContextStates.All), new SurrogateVector2());
        selector.AddSurrogate(typeof(Quaternion), new StreamingContext(StreamingContextStates.All), new SurrogateQuaternion());

        formatter.SurrogateSelector = selector;
        try
        {
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                formatter.Serialize(fs, data);
            }
        }
        catch(System.Exception ex)
        {
            // The error is only logged, so callers cannot tell whether the save succeeded.
            Debug.LogError("Error: " + ex.ToString());
        }
    }

    static public T LoadWithUnityData<T>(string path)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        SurrogateSelector selector = new SurrogateSelector();
        selector.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), new SurrogateVector3());
        selector.AddSurrogate(typeof(Vector2), new StreamingContext(StreamingContextStates.All), new SurrogateVector2());
        selector.AddSurrogate(typeof(Quaternion), new StreamingContext(StreamingContextStates.All), new SurrogateQuaternion());

        formatter.SurrogateSelector = selector;

        if (File.Exists(path))
        {
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open))
                {
                    return (T)formatter.Deserialize(fs);
                }
            } catch(System.Exception ex)
            {
                Debug.LogError("Error: " + ex.ToString());

                // A corrupt or incompatible file gives default(T), the same result as a missing
                // file.
                return default(T);
            }
        }

        return default(T);
    }

    /// <summary>
    /// T is only the type the surrogate handles; the root object passed as data can be of any type.
    /// </summary>
    static public void Save<T, S>(string path, object data, S surrogate) where S : ISerializationSurrogate
    {
        BinaryFormatter formatter = new BinaryFormatter();
        SurrogateSelector selector = new SurrogateSelector();
        selector.AddSurrogate(typeof(T), new StreamingContext(StreamingContextStates.All), surrogate);

        formatter.SurrogateSelector = selector;
        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            formatter.Serialize(fs, data);
        }
    }

    /// <summary>
    /// Here T is both the type the surrogate handles and the type the result is cast to, so this
    /// method only fits files whose root object is a T.
    /// </summary>
    static public T Load<T, S>(string path, S surrogate) where S : ISerializationSurrogate
    {
        BinaryFormatter formatter = new BinaryFormatter();
        SurrogateSelector selector = new SurrogateSelector();
        selector.AddSurrogate(typeof(T), new StreamingContext(StreamingContextStates.All), surrogate);

        formatter.SurrogateSelector = selector;

        if (File.Exists(path))
        {
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                return (T)formatter.Deserialize(fs);
            }
        }

        return default(T);
    }

    /// <summary>
    /// Reads a serialized object from a TextAsset's bytes instead of a file. There is no existence
    /// check and no error handling.
    /// </summary>
    static public T Load<T, A> (A asset) where A : TextAsset
    {
        BinaryFormatter formatter = new BinaryFormatter();
        using (MemoryStream ms = new MemoryStream(asset.bytes))
        {
            return (T)formatter.Deserialize(ms);
        }
    }
}
