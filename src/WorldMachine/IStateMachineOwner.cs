/*
 * Owners expose two read-only StateMachine references, StateMachine and RuntimeStateMachine.
 */
namespace WorldMachine
{
	public interface IStateMachineOwner
	{
		StateMachine StateMachine { get; }
		StateMachine RuntimeStateMachine { get; }
	}
}
