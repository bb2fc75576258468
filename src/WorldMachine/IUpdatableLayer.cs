/*
 * Layers implement UpdateLayer, a single parameterless update call.
 */
namespace WorldMachine
{
    public interface IUpdatableLayer
    {
        void UpdateLayer();
    }
}
