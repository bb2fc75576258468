/*
 * Callback contract in which implementers receive OnObjectsCollected with no arguments.
 */
namespace WorldMachine
{
    public interface IObjectsRemovedHandler
    {
        void OnObjectsCollected();
    }
}
