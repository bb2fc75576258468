/*
 * Method marker; IntegerVariable puts it on its Divide method.
 */
using System;

namespace WorldMachine
{
    [AttributeUsage(AttributeTargets.Method)]
    public class DivideMethodAttribute : Attribute
    {
    }
}
