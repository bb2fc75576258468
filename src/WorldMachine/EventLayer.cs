using UnityEngine;

namespace WorldMachine
{
    public class EventLayer : StateMachineObject
    {
        [SerializeField] string layerName;

        public string LayerName { get { return layerName; } set { layerName = value; } }
    }
}
