/*
 * An empty marker attribute for methods that carries no data, so only whether a method has it
 * matters.
 */
using System;

namespace WorldMachineDialogueSystem
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ShowStatementMethodAttribute : Attribute
    {
    }
}
