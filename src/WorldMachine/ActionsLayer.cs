/*
 * Keeps one current ActionNode per layer and moves it along transitions, one step per UpdateLayer
 * call, stopping once the machine is deleted.
 */
using System;
using UnityEngine;

namespace WorldMachine
{
    public class ActionsLayer : StateMachineObject, IActionHolder, IUpdatableLayer
    {
        [SerializeField] string layerName;
        [SerializeField] ActionNode entryNode;

        ActionNode currentNode;

        public string LayerName { get { return layerName; } set { layerName = value; } }

        internal ActionNode CurrentNode { get { return currentNode; } set { currentNode = value; } }

        public virtual bool CanBeAdded(Type type)
        {
            // Exact type match, so subclasses of ActionNode are refused.
            return type == typeof(ActionNode);
        }

        /// <summary>
        /// The first update enters the entry node; later ones update the current node and take its
        /// satisfied transition.
        /// </summary>
        public void UpdateLayer()
        {
            // With no entry node the layer stays empty and tries again on every update.
            if (currentNode == null) {
                currentNode = entryNode;

                if (currentNode != null) {
                    currentNode.OnEnter(null);
                }

                // Returning here means the entry node's first Update runs on the next call.
                return;
            }

            currentNode.Update();

            Transition transition = currentNode.GetSatisfiedTransition();

            // An action may delete the machine during Update; then the node is not exited.
            if (transition == null || Owner.IsDeleted) {
                return;
            }

            currentNode.OnExit(transition);
            currentNode = transition.Target;

            // A deletion inside OnExit leaves the target current without entering it.
            if (!Owner.IsDeleted) {
                currentNode.OnEnter(transition);
            }
        }
    }
}
