/*
 * Root group of layers; it updates each layer once per call, in list order.
 */
using System;

namespace WorldMachine
{
    public class LayersGroup : Group, IUpdatableGroup
    {
        public override bool CanBeAdded(Type type)
        {
            return typeof(ActionsLayer).IsAssignableFrom(type) || typeof(EventLayer).IsAssignableFrom(type);
        }

        public void UpdateGroup()
        {
            // Stops as soon as a layer deletes the machine; objects that are not layers are
            // skipped.
            for (int i = 0; i < objects.Count && !Owner.IsDeleted; ++i) {
                IUpdatableLayer layer = objects[i] as IUpdatableLayer;

                if (layer != null) {
                    layer.UpdateLayer();
                }
            }
        }
    }
}
