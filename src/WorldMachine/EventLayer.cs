using UnityEngine;

namespace WorldMachine
{
    /// <summary>
    /// A layer that waits for the global event named like it and then enters its node.
    /// </summary>
    public class EventLayer : StateMachineObject, IOnEventHandler
    {
        [SerializeField] string layerName;
        [SerializeField] ActionNode entryNode;

        public string LayerName { get { return layerName; } set { layerName = value; } }

        public void OnEvent(string eventName, object eventData = null)
        {
            if (eventName == layerName && entryNode != null) {
                entryNode.OnEnter(null);
            }
        }
    }
}
