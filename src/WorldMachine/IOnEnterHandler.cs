/*
 * An IAction that receives OnEnter along with the Transition being taken.
 */
namespace WorldMachine
{
    public interface IOnEnterHandler : IAction
    {
        void OnEnter(Transition transition);
    }
}
