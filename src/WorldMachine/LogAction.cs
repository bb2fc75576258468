/*
 * Action that logs its variable to the Unity console each time its state is entered.
 */
using System;
using UnityEngine;


namespace WorldMachine
{
    [MenuLocation("Unity/Debug/Log")]
    public class LogAction : Action, IOnEnterHandler
    {
        [SerializeField] Variable valueToPrint;

        public void OnEnter(Transition transition)
        {
            Debug.Log(valueToPrint);
        }
    }
}
