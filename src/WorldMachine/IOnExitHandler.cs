/*
 * An IAction that receives OnExit along with the Transition being taken.
 */
namespace WorldMachine
{
    public interface IOnExitHandler : IAction
    {
        void OnExit(Transition transition);
    }
}
