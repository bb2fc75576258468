/*
 * Method marker; IntegerVariable puts it on its Multiply method.
 */
using System;

namespace WorldMachine
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MultiplyMethodAttribute : Attribute
    {
    }
}
