/*
 * When its state is entered, hides the window picked by the inherited window-type variable, using
 * ChangeState(false).
 */
using UniRx;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	[MenuLocation("Dialogue system/Windows management/Hide window")]
	public class HideWindowAction : ChangeDialogueWindowVisibilityStateAction, IOnEnterHandler
	{
		public void OnEnter(Transition transition)
		{
			ChangeState(false);
		}
	}
}
