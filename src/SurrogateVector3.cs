/*
 * Serialization surrogate for Vector3, storing x, y and z as named floats and rebuilding the
 * vector from the same names when it is read back.
 */
using System.Runtime.Serialization;
using UnityEngine;

public class SurrogateVector3 : ISerializationSurrogate
{
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        Vector3 v = (Vector3)obj;
        info.AddValue("x", v.x);
        info.AddValue("y", v.y);
        info.AddValue("z", v.z);
    }

    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        return new Vector3(info.GetSingle("x"), info.GetSingle("y"), info.GetSingle("z"));
    }
}
