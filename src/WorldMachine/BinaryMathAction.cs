/*
 * Base for two-operand math actions. A subclass passes a marker attribute type, and DoAction calls
 * the first method on the first variable's runtime type that carries the marker and accepts the
 * runtime types of second and result. That method receives (second, result). Nothing runs if any
 * variable is unset, and an error is logged when no method matches.
 */
using System;
using UnityEngine;
using WorldMachine;
using WorldMachineReflectionUtility;

namespace WorldMachine
{
    public abstract class BinaryMathAction : Action
    {
        [SerializeField] Variable first, second, result;

        /// <summary>
        /// These buffers are reused between calls. The attribute slot is overwritten with each
        /// call's marker type.
        /// </summary>
        Type[] parameterTypes = new Type[2];
        Type[] attributes = new Type[1];
        Variable[] parameters = new Variable[2];

        protected void DoAction(Type attributeType)
        {
            if (first == null || second == null || result == null) {
                return;
            }

            TypeDescriptor firstDescriptor = ReflectionUtility.GetDescriptor(first.GetType());

            bool hasBeenSet = false;
            attributes[0] = attributeType;
            parameterTypes[0] = second.GetType();
            parameterTypes[1] = result.GetType();
            parameters[0] = second;
            parameters[1] = result;

            for (int i = 0; i < firstDescriptor.MethodsInfo.MethodsCount; ++i) {
                MethodDescriptor descriptor = firstDescriptor.MethodsInfo.GetMethodDescriptor(i);

                // Methods are checked in descriptor order, and the first compatible one wins.
                if (descriptor.IsCompatibleMethod(parameterTypes, attributes)) {
                    parameters[0] = second;
                    parameters[1] = result;

                    descriptor.Info.Invoke(first, parameters);
                    hasBeenSet = true;

                    break;
                }
            }

            if (!hasBeenSet) {
                Debug.LogError("Can't perform operation " + first.GetType().Name + " to " + second.GetType().Name);
            }
        }
    }
}
