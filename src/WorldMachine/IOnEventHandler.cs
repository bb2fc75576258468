/*
 * An IAction that receives named events, with eventData defaulting to null when the caller omits
 * it.
 */
using UnityEngine;

namespace WorldMachine
{
    public interface IOnEventHandler : IAction
    {
        void OnEvent(string eventName, object eventData = null);
    }
}
