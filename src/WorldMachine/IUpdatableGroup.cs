/*
 * Groups implement UpdateGroup, a single parameterless update call.
 */
namespace WorldMachine
{
    public interface IUpdatableGroup
    {
        void UpdateGroup();
    }
}
