/*
 * Shows one response variant in a dialogue window, and IsReady reports whether the player picked
 * it. OnEnter finds the target window and scans its reflected methods for one tagged
 * ShowVariantMethod whose parameters fit (statement, callback) or (author, statement, callback).
 * It invokes that method with a callback that sets wasSelected. OnExit calls the Action<bool> the
 * method returned, passing the selection flag, so the window can remove the variant and replay it
 * if it was chosen. Initialize fills a missing author from the machine's default variant author.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	public class ShowVariant : DialogueExitAction, IOnEnterHandler, IOnExitHandler, IInitializableStateMachineObject
	{
		/// <summary>
		/// The removal callback returned by the window. It is null when nothing was shown and after
		/// OnExit.
		/// </summary>
		private Action<bool> deleteAction;
		private bool wasSelected = false;
		
		[SerializeField] private DialogueWindowTypeReference windowType;
		
		[SerializeField] private DialogueStatement authorStatement;
		
		[SerializeField] private DialogueStatement statement;
		public DialogueStatement Statement
		{
			get { return statement; }
		}
		public override bool IsReady
		{
			get { return wasSelected; }
		}
		
		public void OnEnter(Transition transition)
		{
			// Cleared on every entry, so a choice from an earlier visit does not count.
			wasSelected = false;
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
				Debug.LogError("No window to show variant");
				return;
			}

			if (Statement == null)
			{
				return;
			}
			var descriptor = WorldMachineReflectionUtility.ReflectionUtility.GetDescriptor(window.GetType());

			bool wasSuccess = false;
			for (int i = 0; i < descriptor.MethodsInfo.MethodsCount; i++)
			{
				var methodDescriptor = descriptor.MethodsInfo.GetMethodDescriptor(i);
				if (!methodDescriptor.AttributesInfo.HasAttribute<ShowVariantMethodAttribute>(true))
				{
					continue;
				}

				// The author decides which overload is wanted. For example, MainDialogueWindow's
				// two-parameter ShowTextVariant is used without an author and its three-parameter
				// one with an author.
				if ((authorStatement == null && methodDescriptor.ParametersCount != 2) ||
				    (authorStatement != null && methodDescriptor.ParametersCount != 3))
				{
					continue;
				}

				
				if (authorStatement == null)
				{
					// Parameters are checked for assignability from the runtime statement type, so
					// a method taking a base statement type also matches. The callback parameter
					// must be exactly UnityAction.
					if (methodDescriptor.GetParameterInfo(0).ParameterType.IsAssignableFrom(Statement.GetType()) &&
					    methodDescriptor.GetParameterInfo(1).ParameterType == typeof(UnityEngine.Events.UnityAction))
					{
						
						deleteAction =
							methodDescriptor.Info.Invoke(window,
								new object[]
								{
									Statement, 
									(UnityEngine.Events.UnityAction) (() =>
									{
										wasSelected = true;
									})
								}) as Action<bool>;
						wasSuccess = true;
						
						break;
					}
					else
					{
						// Logged for each tagged method with the right parameter count but
						// unsuitable types. Scanning continues, so this can appear even when a
						// later method matches.
						Debug.LogError("No matching display method for statement variant of type " + Statement.GetType().Name + " in window of type" + window.GetType().Name);
					}
				}
				else
				{
					if (methodDescriptor.GetParameterInfo(0).ParameterType.IsAssignableFrom(authorStatement.GetType()) &&
					    methodDescriptor.GetParameterInfo(1).ParameterType.IsAssignableFrom(Statement.GetType()) &&
					    methodDescriptor.GetParameterInfo(2).ParameterType == typeof(UnityEngine.Events.UnityAction))
					{
						deleteAction =
							methodDescriptor.Info.Invoke(window,
								new object[]
								{
									authorStatement, Statement, 
									(UnityEngine.Events.UnityAction) (() =>
								{
									wasSelected = true;
								})
								}) as Action<bool>;
						wasSuccess = true;
						
						break;
					}
					else
					{
						Debug.LogError("No matching display method for statement variant of type " + authorStatement.GetType().Name + Statement.GetType().Name + " in window of type" + window.GetType().Name);
					}
				}
			}

			if (!wasSuccess)
			{
				Debug.LogError("Not found matching method for dialogue statement");
			}
		}

		public void OnExit(Transition transition)
		{
			if (deleteAction != null)
				deleteAction.Invoke(wasSelected);
			// Clearing the callback means a second exit cannot run it again.
			deleteAction = null;
		}

		public void Initialize()
		{
			if (authorStatement == null)
			{
				// Applies only when no author was serialized. With a default author set, the
				// three-parameter overload is searched.
				authorStatement = (Owner as DialogueStateMachine).DefaultVariantAuthor;
			}
		}
	}
}
