/*
 * Action that activates or deactivates the referenced game object according to a bool variable
 * when its state is entered. It logs an error and stops if either variable is unset or the object
 * is missing.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachine
{
    [MenuLocation("Unity/Objects/State/SetActive")]
    public class SetActive : Action, IOnEnterHandler
    {
        [SerializeField, Reference] GameObjectVariable target;
        [SerializeField] BoolVariable state;

        public void OnEnter(Transition transition)
        {
            if (target == null || target.GameObject == null || state == null) {
                Debug.LogError("Not set state or game object to acrivate/deactivate");
                return;
            }

            target.GameObject.SetActive(state.BoolValue);
        }
    }
}
