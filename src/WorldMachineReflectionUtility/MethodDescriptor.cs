/*
 * Reads a reflected method's parameter list once and keeps it, then answers whether the method
 * accepts a given list of argument types and carries every listed attribute. The descriptors are
 * the ones MethodsInfo builds for each public method of a type. A caller can run
 * IsCompatibleMethod over them by index to find a matching method.
 */
using System;
using System.Reflection;

namespace WorldMachineReflectionUtility
{
    public class MethodDescriptor
    {
        ParameterInfo[] parameters;

        public MethodInfo Info { get; private set; }
        public AttributesInfo AttributesInfo { get; private set; }
        public int ParametersCount { get { return parameters.Length; } }

        public MethodDescriptor(MethodInfo info)
        {
            Info = info;
            AttributesInfo = new AttributesInfo(info);
            parameters = info.GetParameters();
        }

        public ParameterInfo GetParameterInfo(int index)
        {
            return parameters[index];
        }

        /// <summary>
        /// True when the arguments fit the parameters one by one and the method carries every attribute.
        /// </summary>
        public bool IsCompatibleMethod(Type[] parameterTypes, Type[] attributeTypes)
        {
            if (parameterTypes.Length != parameters.Length) {
                return false;
            }

            for (int i = 0; i < parameters.Length; ++i) {
                // Assignability runs from argument to parameter. A parameter of type object
                // accepts a string argument, but a string parameter rejects an object argument.
                if (!parameters[i].ParameterType.IsAssignableFrom(parameterTypes[i])) {
                    return false;
                }
            }

            for (int i = 0; i < attributeTypes.Length; ++i) {
                if (!Info.IsDefined(attributeTypes[i], true)) {
                    return false;
                }
            }

            return true;
        }
    }
}
