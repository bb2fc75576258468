/*
 * Each option is a distinct bit (1, 2, 4), so options can be combined with bitwise OR.
 */
using UnityEngine;

public enum TargetEventOptions
{
    DontRequireReceiver = 1 << 0,
    RequireReceiver = 1 << 1,
    IncludeInactive = 1 << 2,
}
