/*
 * One exit of a node: a list of transitions of which the first satisfied one is taken.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldMachine
{
    /// <summary>
    /// The conditions of its transitions get the enter, update and exit calls of the node.
    /// </summary>
    public class MultiTransitionsNodeExit : StateMachineObject
    {
        [SerializeField] List<Transition> transitions = new List<Transition>();

        public virtual Transition GetSatisfiedTransition()
        {
            // List order decides: the first transition whose IsSatisfied is true wins, and null is
            // returned if none is.
            return transitions.Find(x => x.IsSatisfied);
        }

        public virtual void OnEnter(Transition transition)
        {
            // Every condition of every transition gets the call, including those of transitions
            // that will not be taken.
            transitions.ForEach(t => Dispatch<IOnEnterHandler>(t.Conditions, x => x.OnEnter(transition)));
        }

        public virtual void Update()
        {
            transitions.ForEach(t => Dispatch<IOnUpdateHandler>(t.Conditions, x => x.Update()));
        }

        public virtual void OnExit(Transition transition)
        {
            transitions.ForEach(t => Dispatch<IOnExitHandler>(t.Conditions, x => x.OnExit(transition)));
        }
    }
}
