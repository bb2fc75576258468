/*
 * When its state is entered, sends every entry of its statement list to the windows manager with
 * one author statement, for display in a chosen window. With a DialogueStateMachine owner and no
 * window type set, the target is the machine's selected window; otherwise it is the scene window
 * of the set type. Initialize resets the list to a single null slot and takes the machine's
 * default author.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	[MenuLocation("Dialogue system/Show statement")]
	public class ShowStatement : DialogueStatementAction, IOnEnterHandler, IInitializableStateMachineObject
	{
		[SerializeField] private DialogueWindowTypeReference windowType;
		[SerializeField] private DialogueStatement author;
		
		[SerializeField] private List<DialogueStatement> statements;

		public int StatementsCount
		{
			get { return statements.Count; }
		}

		public DialogueStatement GetStatement(int index)
		{
			// An out-of-range index returns null instead of throwing.
			if (index < 0 || index >= statements.Count)
			{
				return null;
			}

			return statements[index];
		}

		public void Initialize()
		{
			// Discards any serialized statements, so the action starts with one empty slot.
			statements = new List<DialogueStatement>();
			statements.Add(null);
			if (Owner is DialogueStateMachine)
			{
				author = (Owner as DialogueStateMachine).DefaultStatementAuthor;
			}
		}

		public void OnEnter(Transition transition)
		{
			var windowsManager = DialogueWindowsManager.Instance;

			if (windowsManager == null)
			{
				Debug.LogError("No dialogue system windows manager on the scene");
				return;
			}
			
			DialogueWindow window = null;
			if (Owner is DialogueStateMachine && (windowType == null || windowType.Descriptor == null))
			{
				window = (Owner as DialogueStateMachine).SelectedWindow;
			}
			else
			{
				window = DialogueWindowsManager.Instance.GetDialogueWindow(windowType.Descriptor.Type);
			}

			if (window == null)
			{
				Debug.LogError("No selected window");
				return;
			}


			// Null entries, such as the initial slot, are passed on as they are.
			for (int i = 0; i < statements.Count; i++)
			{
				var statement = statements[i];
				windowsManager.ShowStatement(author, statement, window);	
			}
		}
	}
}
