using System;
using UnityEngine;

namespace WorldMachine
{
    public class ActionsLayer : StateMachineObject, IActionHolder
    {
        [SerializeField] string layerName;

        public string LayerName { get { return layerName; } set { layerName = value; } }

        public virtual bool CanBeAdded(Type type)
        {
            return type == typeof(ActionNode);
        }
    }
}
