using System;
using UnityEngine;

/// <summary>
/// The local position of a HUD control, the part that layout editing moves.
/// </summary>
[Serializable]
public class SerializableRectTransform
{
    public float x;
    public float y;
    public float z;

    public SerializableRectTransform(RectTransform rect)
    {
        x = rect.localPosition.x;
        y = rect.localPosition.y;
        z = rect.localPosition.z;
    }

    public void SetupRectTransform(ref RectTransform rect)
    {
        rect.localPosition = new Vector3(x, y, z);
    }
}
