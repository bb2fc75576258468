/*
 * A node that passes enter, update and exit to its actions and then to its exit behaviour, and
 * asks that behaviour which transition to take.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldMachine
{
    public class ActionNode : StateMachineObject
    {
        [SerializeField] List<Action> actions = new List<Action>();
        [SerializeField] MultiNodeExitBehaviour exitBehaviour;

        public void OnEnter(Transition transition)
        {
            // Actions go first, in list order; an action without the handler interface for this
            // phase is skipped.
            Dispatch<IOnEnterHandler>(actions, x => x.OnEnter(transition));

            if (exitBehaviour != null) {
                exitBehaviour.OnEnter(transition);
            }
        }

        public void Update()
        {
            Dispatch<IOnUpdateHandler>(actions, x => x.Update());

            if (exitBehaviour != null) {
                exitBehaviour.Update();
            }
        }

        public void OnExit(Transition transition)
        {
            Dispatch<IOnExitHandler>(actions, x => x.OnExit(transition));

            if (exitBehaviour != null) {
                exitBehaviour.OnExit(transition);
            }
        }

        /// <summary>
        /// None while an IContinuousAction of the node is not ready.
        /// </summary>
        public Transition GetSatisfiedTransition()
        {
            // Without an exit behaviour no transition is ever returned, so the node stays current.
            if (actions.Exists(x => x is IContinuousAction && !(x as IContinuousAction).IsReady) || exitBehaviour == null) {
                return null;
            }

            return exitBehaviour.GetSatisfiedTransition();
        }
    }
}
