/*
 * Math action that runs DoAction with AddMethodAttribute as the method marker when its state is
 * entered.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachine
{
    [MenuLocation("Math/Add")]
    public class AddAction : BinaryMathAction, IOnEnterHandler
    {
        public void OnEnter(Transition transition)
        {
            DoAction(typeof(AddMethodAttribute));
        }
    }
}
