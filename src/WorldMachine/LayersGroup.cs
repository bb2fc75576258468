using System;

namespace WorldMachine
{
    public class LayersGroup : Group
    {
        public override bool CanBeAdded(Type type)
        {
            return typeof(ActionsLayer).IsAssignableFrom(type) || typeof(EventLayer).IsAssignableFrom(type);
        }
    }
}
