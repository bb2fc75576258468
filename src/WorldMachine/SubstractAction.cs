/*
 * Math action that runs DoAction with SubstractMethodAttribute as the method marker when its state
 * is entered.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachine
{
    [MenuLocation("Math/Substract")]
    public class SubstractAction : BinaryMathAction, IOnEnterHandler
    {
        public void OnEnter(Transition transition)
        {
            DoAction(typeof(SubstractMethodAttribute));
        }
    }
}
