/*
 * Reflects a type's public instance methods once and wraps each one in a MethodDescriptor. Callers
 * reach them by index, from 0 to MethodsCount minus 1.
 */
using System;
using System.Reflection;

namespace WorldMachineReflectionUtility
{
    /// <summary>
    /// Public instance methods, the most derived declaring type first, each type's in declaration order.
    /// </summary>
    public class MethodsInfo
    {
        MethodDescriptor[] methods;

        public int MethodsCount { get { return methods.Length; } }

        public MethodsInfo(Type type)
        {
            MethodInfo[] infos = type.GetMethods(BindingFlags.Public | BindingFlags.Instance);
            // Depth counts base types, so for B : A : object, B has depth 2 and A has depth 1.
            // Depth(A) - Depth(B) = -1 puts B's methods first. Inherited methods of object are
            // included and come last, at depth 0.
            Array.Sort(infos, (x, y) => x.DeclaringType == y.DeclaringType ?
                x.MetadataToken.CompareTo(y.MetadataToken) : Depth(y.DeclaringType) - Depth(x.DeclaringType));

            methods = Array.ConvertAll(infos, x => new MethodDescriptor(x));
        }

        public MethodDescriptor GetMethodDescriptor(int index)
        {
            return methods[index];
        }

        static int Depth(Type type)
        {
            int depth = 0;

            for (Type t = type.BaseType; t != null; t = t.BaseType) {
                ++depth;
            }

            return depth;
        }
    }
}
