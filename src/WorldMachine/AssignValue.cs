/*
 * Action that copies one variable into another by reflection. When its state is entered, it
 * searches the target variable's type for a method marked AssignValueMethodAttribute that accepts
 * the source's runtime type. It invokes the first match and logs an error if none fits.
 */
using System;
using System.Reflection;
using UnityEngine;
using WorldMachine;
using WorldMachineReflectionUtility;

namespace WorldMachine
{
    [MenuLocation("Basic/Assign value")]
    public class AssignValue : Action, IOnEnterHandler
    {
        [SerializeField] Variable from, to;

        /// <summary>
        /// These single-slot arrays are reused on every call. parameterTypes drives the
        /// compatibility check, and parameters becomes Invoke's argument array.
        /// </summary>
        Type[] parameterTypes = new Type[1];
        Type[] attributes = new Type[] { typeof(AssignValueMethodAttribute) };
        Variable[] parameters = new Variable[1];

        public void OnEnter(Transition transition)
        {
            if (from == null || to == null) {
                return;
            }

            TypeDescriptor toDescriptor = ReflectionUtility.GetDescriptor(to.GetType());

            bool hasBeenSet = false;
            parameterTypes[0] = from.GetType();

            for (int i = 0; i < toDescriptor.MethodsInfo.MethodsCount; ++i) {
                MethodDescriptor descriptor = toDescriptor.MethodsInfo.GetMethodDescriptor(i);

                // Matching uses the source's runtime type, so a subclass variable can select a
                // method declared for it.
                if (descriptor.IsCompatibleMethod(parameterTypes, attributes)) {
                    parameters[0] = from;

                    descriptor.Info.Invoke(to, parameters);
                    hasBeenSet = true;

                    break;
                }
            }

            if (!hasBeenSet) {
                Debug.LogError("Can't assign " + from.GetType().Name + " to " + to.GetType().Name);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class AssignValueMethodAttribute : Attribute
    {
    }
}
