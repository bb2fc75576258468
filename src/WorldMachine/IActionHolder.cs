/*
 * Lets a holder decide, for a given System.Type, whether an action of that type may be added.
 */
using System;
using UnityEngine;

namespace WorldMachine
{
    public interface IActionHolder
    {
        bool CanBeAdded(Type type);
    }
}
