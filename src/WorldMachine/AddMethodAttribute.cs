/*
 * Method marker; IntegerVariable puts it on its Add method.
 */
using System;

namespace WorldMachine
{
    [AttributeUsage(AttributeTargets.Method)]
    public class AddMethodAttribute : Attribute
    {
    }
}
