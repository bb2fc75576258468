/*
 * Objects in a state machine that implement this receive one parameterless Initialize call.
 */
namespace WorldMachine
{
    public interface IInitializableStateMachineObject
    {
        void Initialize();
    }
}
