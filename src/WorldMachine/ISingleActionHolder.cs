/*
 * An IActionHolder with a single action slot that can be queried, replaced by type, or cleared.
 */
using System;
using UnityEngine;

namespace WorldMachine
{
    public interface ISingleActionHolder : IActionHolder
    {
        bool HasAction { get; }
        IAction Action { get; }
        IAction ReplaceAction(Type type);
        void Clear();
    }
}
