/*
 * Base class for state machine actions. It adds no members of its own.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachine
{
    public class Action : StateMachineObject, IAction
    {
    }
}
