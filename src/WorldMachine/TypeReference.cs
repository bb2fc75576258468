/*
 * Stores a type by name and resolves it to a descriptor on every read.
 */
using System;
using UnityEngine;
using WorldMachineReflectionUtility;

namespace WorldMachine
{
    [Serializable]
    public class TypeReference
    {
        [SerializeField] string typeName;

        public TypeDescriptor Descriptor
        {
            get
            {
                // An empty name, or one that Type.GetType cannot resolve, gives null rather than
                // an error.
                Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
                return type == null ? null : ReflectionUtility.GetDescriptor(type);
            }
        }

        public virtual bool IsAllowedType(Type type)
        {
            return true;
        }
    }
}
