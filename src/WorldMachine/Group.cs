/*
 * A named container of machine objects: subclasses decide which types it accepts, and each child
 * it creates is registered both with the machine and in this group's list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WorldMachine
{
    public abstract class Group : StateMachineObject
    {
        [SerializeField] string groupName;
        [SerializeField] protected List<StateMachineObject> objects = new List<StateMachineObject>();

        public string GroupName { get { return groupName; } set { groupName = value; } }

        public virtual bool CanBeAdded(Type type)
        {
            // The base group accepts nothing, so CreateSubObject on it always fails.
            return false;
        }

        public virtual StateMachineObject CreateSubObject(Type type)
        {
            // A refused type creates nothing: the error is logged and null returned.
            if (!CanBeAdded(type)) {
                Debug.LogError("Can't add " + type.Name + " to group " + groupName);
                return null;
            }

            StateMachineObject result = Owner.CreateStateMachineObject(type);
            objects.Add(result);

            return result;
        }

        public T CreateSubObject<T>() where T : StateMachineObject
        {
            return CreateSubObject(typeof(T)) as T;
        }

        /// <summary>
        /// Checks each direct child before descending into it; with recursive set, nested groups
        /// are searched depth-first.
        /// </summary>
        public bool Contains(StateMachineObject obj, bool recursive)
        {
            for (int i = 0; i < objects.Count; ++i) {
                if (objects[i] == obj) {
                    return true;
                }

                Group group = objects[i] as Group;

                if (recursive && group != null && group.Contains(obj, true)) {
                    return true;
                }
            }

            return false;
        }
    }
}
