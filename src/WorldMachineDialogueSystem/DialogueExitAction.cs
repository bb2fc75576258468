/*
 * Base for state machine objects that report through IsReady whether their exit condition holds.
 */
using UniRx;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	public abstract class DialogueExitAction : StateMachineObject
	{
		public abstract bool IsReady { get; }
	}
}
