/*
 * An attribute with no members that can be placed on methods only.
 */
using System;

namespace WorldMachine
{
    [AttributeUsage(AttributeTargets.Method)]
    public class SubstractMethodAttribute : Attribute
    {
    }
}
