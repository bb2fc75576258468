/*
 * Serialization surrogate for Vector2: writes x and y as named floats and reads them back into a
 * new Vector2, so the names must match on both sides.
 */
using System.Runtime.Serialization;
using UnityEngine;

public class SurrogateVector2 : ISerializationSurrogate
{
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        Vector2 v = (Vector2)obj;
        info.AddValue("x", v.x);
        info.AddValue("y", v.y);
    }

    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        return new Vector2(info.GetSingle("x"), info.GetSingle("y"));
    }
}
