/*
 * Pairs a type with its MethodsInfo, which reflects and sorts the type's public instance methods
 * at construction.
 */
using System;

namespace WorldMachineReflectionUtility
{
    public class TypeDescriptor
    {
        public Type Type { get; private set; }
        public MethodsInfo MethodsInfo { get; private set; }

        public TypeDescriptor(Type type)
        {
            Type = type;
            MethodsInfo = new MethodsInfo(type);
        }
    }
}
