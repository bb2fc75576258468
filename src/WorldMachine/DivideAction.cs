/*
 * Math action that runs DoAction with DivideMethodAttribute as the method marker when its state is
 * entered.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachine
{
    [MenuLocation("Math/Divide")]
    public class DivideAction : BinaryMathAction, IOnEnterHandler
    {
        public void OnEnter(Transition transition)
        {
            DoAction(typeof(DivideMethodAttribute));
        }
    }
}
