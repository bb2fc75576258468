/*
 * A link to a target node, taken when all of its conditions hold.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldMachine
{
    public class Transition : StateMachineObject
    {
        [SerializeField] ActionNode target;
        [SerializeField] List<StateMachineObject> conditions = new List<StateMachineObject>();

        public ActionNode Target { get { return target; } }

        internal List<StateMachineObject> Conditions { get { return conditions; } }

        public bool IsSatisfied
        {
            // Conditions that are not IConditional count as met, and an empty list is met as well,
            // so a transition without conditions is always satisfied.
            get { return conditions.TrueForAll(x => !(x is IConditional) || (x as IConditional).IsSatisfied); }
        }
    }
}
