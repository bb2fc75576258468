/*
 * Math action that runs DoAction with MultiplyMethodAttribute as the method marker when its state
 * is entered.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachine
{
    [MenuLocation("Math/Multiply")]
    public class MultiplyAction : BinaryMathAction, IOnEnterHandler
    {
        public void OnEnter(Transition transition)
        {
            DoAction(typeof(MultiplyMethodAttribute));
        }
    }
}
