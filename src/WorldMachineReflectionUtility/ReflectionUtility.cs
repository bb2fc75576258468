/*
 * Hands out one TypeDescriptor per type, built on the first request and reused from a static
 * dictionary afterwards, so each type is reflected and sorted only once.
 */
using System;
using System.Collections.Generic;

namespace WorldMachineReflectionUtility
{
    public static class ReflectionUtility
    {
        static Dictionary<Type, TypeDescriptor> descriptors = new Dictionary<Type, TypeDescriptor>();

        public static TypeDescriptor GetDescriptor(Type type)
        {
            TypeDescriptor result;

            if (!descriptors.TryGetValue(type, out result)) {
                result = new TypeDescriptor(type);
                descriptors.Add(type, result);
            }

            return result;
        }
    }
}
