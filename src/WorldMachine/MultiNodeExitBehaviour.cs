/*
 * Holds a node's exits, passes the node's enter, update and exit calls to all of them, and picks
 * the transition to take.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WorldMachine
{
    public class MultiNodeExitBehaviour : StateMachineObject, IActionHolder
    {
        [SerializeField] List<MultiTransitionsNodeExit> exits = new List<MultiTransitionsNodeExit>();

        public int NodeExitsCount { get { return exits.Count; } }

        /// <summary>
        /// The list indexer throws ArgumentOutOfRangeException for an index outside 0 to
        /// NodeExitsCount - 1.
        /// </summary>
        public MultiTransitionsNodeExit GetNodeExit(int index)
        {
            return exits[index];
        }

        public virtual bool CanBeAdded(Type type)
        {
            return typeof(MultiTransitionsNodeExit).IsAssignableFrom(type);
        }

        public void OnEnter(Transition transition)
        {
            exits.ForEach(x => x.OnEnter(transition));
        }

        public void Update()
        {
            exits.ForEach(x => x.Update());
        }

        public void OnExit(Transition transition)
        {
            exits.ForEach(x => x.OnExit(transition));
        }

        /// <summary>
        /// Earlier exits take priority: if exits 0 and 2 both have a satisfied transition, exit 0's
        /// is returned; null when none has one.
        /// </summary>
        public virtual Transition GetSatisfiedTransition()
        {
            for (int i = 0; i < exits.Count; ++i) {
                Transition result = exits[i].GetSatisfiedTransition();

                if (result != null) {
                    return result;
                }
            }

            return null;
        }
    }
}
