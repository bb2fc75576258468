/*
 * Two quality levels, Mobile and Standard, held as enum values.
 */
using UnityEngine;

namespace AmplifyColor
{
    public enum Quality
    {
        Mobile,
        Standard
    }
}
