/*
 * When its state is entered, shows the window picked by the inherited window-type variable, using
 * ChangeState(true).
 */
using UniRx;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	[MenuLocation("Dialogue system/Windows management/Show window")]
	public class ShowWindowAction : ChangeDialogueWindowVisibilityStateAction, IOnEnterHandler
	{
		public void OnEnter(Transition transition)
		{
			ChangeState(true);
		}
	}
}
