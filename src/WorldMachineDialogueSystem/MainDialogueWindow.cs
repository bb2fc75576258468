/*
 * Adds a second panel of selectable response variants to the message window. Each ShowTextVariant
 * call adds a clickable entry, counts it and returns a removal callback. Running that callback
 * destroys the entry and shrinks the panel. When it is passed true, it also replays the statement
 * into the content panel as a player line. Clear empties both panels, and finishing the dialogue
 * also raises onDialogueFinished.
 */
using System;
using Localization;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	public class MainDialogueWindow : MessageWindow
	{
		/// <summary>
		/// Counts variants whose removal callback has not yet run; when it falls to zero, the
		/// variant panel is cleared.
		/// </summary>
		private int variantsCount = 0;
		[SerializeField] private RectTransform variantPanel;
		[SerializeField] private UnityEngine.Events.UnityEvent onDialogueFinished;

		[SerializeField] private float additionalResponseSize = 20.0f;
		
		[SerializeField] private float responseSpaceSize = 5.0f;
		
		public UnityEngine.Events.UnityEvent OnDialogueFinished
		{
			get { return onDialogueFinished; }
		}

		/// <summary>
		/// Does not call base.Start, so it collapses both panels itself.
		/// </summary>
		protected override void Start()
		{	
			contentPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
			variantPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			
			// Removes variant entries still under the panel from a previous activation.
			Clear(variantPanel);
		}

		[ShowVariantMethod]
		public Action<bool> ShowTextVariant(DialogueTextStatement statement, UnityEngine.Events.UnityAction onSelected)
		{
			return ShowTextVariant(null, statement, onSelected);
		}

		[ShowVariantMethod]
		public Action<bool> ShowTextVariant(DialogueTextStatement autor, DialogueTextStatement statement, UnityEngine.Events.UnityAction onSelected)
		{
			// The author is left out here, so a variant shows only its text in player colours. It
			// gets additionalResponseSize of extra height and a responseSpaceSize gap.
			var item = Show(null, statement, variantPanel, true, true, additionalResponseSize, responseSpaceSize);
			// Clicks are caught with an EventTrigger. When onSelected is null the trigger gets no
			// entries, so clicking the variant has no effect.
			var listener = item.AddComponent<EventTrigger>();

			if (onSelected != null)
			{
				var entry = new EventTrigger.Entry();
				entry.eventID = EventTriggerType.PointerClick;
				entry.callback.AddListener((data) => { onSelected.Invoke(); });
				listener.triggers.Add(entry);
			}

			variantsCount++;
			return (wasSelected) =>
			{
				var text = item.GetComponent<Text>();
				text.font = textFont;

				// Destroy is deferred until the end of the frame. Detaching first takes the item
				// out of variantPanel at once, so RecalculateHeight below no longer counts it.
				item.transform.SetParent(null);
				Destroy(item);
				variantPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, RecalculateHeight(variantPanel));
				variantsCount--;
				if (variantsCount == 0)
				{
					Clear(variantPanel);
				}

				if (wasSelected)
				{
					// A chosen variant is shown again in the conversation, together with the
					// author captured from the call.
					Show(autor, statement, contentPanel, true, true, spacing);
				}
			};
		}
		protected override void Update()
		{
			base.Update();
			// Re-lays out and resizes the variant panel every frame, so the height follows entries
			// as they are added and removed.
			variantPanel.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
			variantPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, RecalculateHeight(variantPanel));
			
		}
		public override void Clear()
		{
			base.Clear();
			Clear(variantPanel);
		}

		public override void OnDialogueFinish()
		{
			base.OnDialogueFinish();
			onDialogueFinished.Invoke();
		}
	}
}
