/*
 * An IAction that is given a parameterless Update call by its caller.
 */
namespace WorldMachine
{
    public interface IOnUpdateHandler : IAction
    {
        void Update();
    }
}
