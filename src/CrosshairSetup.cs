using System;
using UnityEngine;

/// <summary>
/// The crosshair a weapon shows while it is out.
/// </summary>
[Serializable]
public class CrosshairSetup
{
    public Sprite sprite;
}
