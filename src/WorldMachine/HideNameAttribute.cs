/*
 * Marker attribute that can be placed only on fields.
 */
using System;

namespace WorldMachine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideNameAttribute : Attribute
    {
    }
}
