/*
 * When its state is entered, hides the owning dialogue state machine's selected window and clears
 * its content. If the window implements the finish handler, it is then told the dialogue ended.
 */
using System;
using UniRx;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	[MenuLocation("Dialogue system/Finish dialogue")]
	public class FinishDialogue : WorldMachine.Action, IOnEnterHandler
	{
		public void OnEnter(Transition transition)
		{
			var window = (Owner as DialogueStateMachine).SelectedWindow;
			if (window == null)
			{
				return;
			}

			window.IsVisible = false;
			window.Clear();
			var handler = window as IOnFinishDialogueHandler;
			if (handler != null)
			{
				handler.OnDialogueFinish();
			}
		}
	}
}
