/*
 * Base of every machine part: it records its owning StateMachine and offers a dispatch helper.
 */
using System.Collections;
using UnityEngine;

namespace WorldMachine
{
    public abstract class StateMachineObject : ScriptableObject
    {
        [SerializeField] StateMachine owner;

        public StateMachine Owner { get { return owner; } internal set { owner = value; } }

        public void Delete()
        {
            // Unregistering first keeps Find, ToJson and events from reaching the destroyed
            // object.
            owner.Unregister(this);
            Destroy(this);
        }

        /// <summary>
        /// Takes any IList, so both lists and arrays work; elements that are not T, null included,
        /// are skipped.
        /// </summary>
        internal static void Dispatch<T>(IList objects, System.Action<T> call) where T : class
        {
            for (int i = 0; i < objects.Count; ++i) {
                T handler = objects[i] as T;

                if (handler != null) {
                    call(handler);
                }
            }
        }
    }
}
