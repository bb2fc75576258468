/*
 * Renders dialogue statements as stacked UI children of a content panel inside a scroll rect. A
 * text statement becomes an optional author Text plus an indented body Text. An image statement
 * becomes a prefab instance with an image and text. Each statement is usually followed by an empty
 * spacer. Every child carries a DialogueStatementSizeProvider, and RecalculateHeight sums those
 * heights to size the panel. Visibility follows the CanvasGroup alpha and fires onShow or onHide.
 * Clear destroys the children and collapses the panel to zero height.
 */
using System;
using Localization;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	public class MessageWindow : DialogueWindow, IOnFinishDialogueHandler
	{
		/// <summary>
		/// The prefab needs a LayoutElement, a DialogueStatementSizeProvider, a child Text tagged
		/// "Text" and a child Image tagged "Image".
		/// </summary>
		[SerializeField] private GameObject textAndImageItemPrefab;
		[SerializeField] private UnityEngine.Events.UnityEvent onShow;
		[SerializeField] private UnityEngine.Events.UnityEvent  onHide;
		[SerializeField] protected Font textFont;

		[Space(15)] [SerializeField] protected RectTransform contentPanel;
		[SerializeField] protected ScrollRect contentRect;

		/// <summary>
		/// Author-line colours for the player and for other speakers. The two text colours below
		/// are for statement bodies.
		/// </summary>
		[Space(15)] [SerializeField] private Color playerColor = Color.yellow;
		[SerializeField] private Color otherColor = Color.cyan;

		[SerializeField] private Color playerTextColor = Color.white;
		[SerializeField] private Color otherTextColor = Color.blue;

		[Space(15)] [SerializeField] private int authorFontSize = 20;
		[SerializeField] private int fontSize = 14;

		/// <summary>
		/// Width taken off the panel width for statement bodies and image items, which makes them
		/// narrower than author lines.
		/// </summary>
		[Space(15)] [SerializeField] private float textShift = 20;
		/// <summary>
		/// Added once to the summed child heights. For example, a 40 body and a 10 spacer give 50,
		/// plus 10, for a panel height of 60.
		/// </summary>
		[SerializeField] private float panelMargins = 10.0f;
		[SerializeField] private float additionalTextSizes = 14.0f;
		
		/// <summary>
		/// Default spacer height, used when Show gets a negative spaceSize.
		/// </summary>
		[SerializeField] protected float spacing = 10.0f;
		
		protected virtual void Start()
		{
			contentPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
		}

		protected virtual void ScrollDown(ScrollRect panel)
		{
			// A normalized position of 0 is the bottom, where the newest entries are added.
			panel.verticalNormalizedPosition = 0;
		}

		public override bool IsVisible
		{
			// The window counts as visible whenever alpha is above zero.
			get { return GetComponent<CanvasGroup>().alpha > 0; }
			set
			{
				var group = GetComponent<CanvasGroup>();
				// A hidden window also stops being interactable and stops blocking raycasts, so it
				// cannot catch clicks meant for UI behind it.
				group.interactable = value;
				group.blocksRaycasts = value;
				group.alpha = value ? 1 : 0;
				// The events fire on every assignment, even when the state does not change.
				if (value)
				{
					onShow.Invoke();
				}
				else
				{
					onHide.Invoke();
				}
			}
		}

		public override UnityEngine.Events.UnityEvent OnShow
		{
			get { return onShow; }
		}


		public override UnityEngine.Events.UnityEvent OnHide
		{
			get { return onHide; }
		}


		/// <summary>
		/// Indexing forward works because Destroy only marks children, so childCount does not
		/// shrink during the loop. The height is set to zero directly, because RecalculateHeight
		/// would still count the marked children.
		/// </summary>
		protected void Clear(RectTransform trans)
		{
			for (int i = 0; i < trans.childCount; i++)
			{
				Destroy(trans.GetChild(i).gameObject);
			}

			trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
		}

		[ShowStatementMethod]
		public void ShowImageAndTextStatement(DialogueTextStatement author, ImageAndTextDialogueStatement statement)
		{
			var item = Instantiate(textAndImageItemPrefab, transform.position, transform.rotation);
			var itemGroup = item.GetComponent<LayoutGroup>();
			var element = item.GetComponent<LayoutElement>();
			var size = item.GetComponent<DialogueStatementSizeProvider>();
			// The item's height comes from the prefab's size provider, not from its text. Long
			// text overflows the item instead of growing it.
			element.preferredHeight = size.Height;
			element.minHeight = size.Height;
			var itemTrans = (RectTransform) item.transform;
			itemTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentPanel.rect.width - textShift);

			var texts = item.GetComponentsInChildren<Text>();
			var text = Array.Find(texts, x => x.gameObject.tag == "Text");
			text.verticalOverflow = VerticalWrapMode.Overflow;
			text.text = statement.Localized;
			
			var images = item.GetComponentsInChildren<Image>();
			var image = Array.Find(images, x => x.gameObject.tag == "Image");
			image.sprite = statement.Sprite;
			
			// SetParent keeps the world scale by default, which changes localScale under a scaled
			// canvas. Restoring the saved value keeps the prefab's own scale.
			var scale = itemTrans.transform.localScale;
			itemTrans.SetParent(contentPanel);
			itemTrans.localScale = scale;
			// The item already has its size provider and is now a child, so this total includes
			// it.
			contentPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, RecalculateHeight(contentPanel));
			
			itemTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.Height);

			// The spacer recalculates the panel height again; scrolling then brings the new item
			// into view.
			CreateSpace(contentPanel, spacing);
			ScrollDown(contentRect);
		}

		/// <summary>
		/// Sums the heights of the panel's children. Every child must have a
		/// DialogueStatementSizeProvider. Children marked for Destroy but still attached are
		/// counted too.
		/// </summary>
		protected float RecalculateHeight(RectTransform panel)
		{
			float result = 0;
			for (int i = 0; i < panel.childCount; ++i)
			{
				var child = panel.GetChild(i);
				var size = child.GetComponent<DialogueStatementSizeProvider>();
				result += size.Height;
			}

			return result + panelMargins;
		}

		[ShowStatementMethod]
		public void ShowImageAndTextStatement(ImageAndTextDialogueStatement statement)
		{
			ShowImageAndTextStatement(null, statement);
		}
		
		[ShowStatementMethod]
		public void ShowTextStatement(DialogueTextStatement statement)
		{
			ShowTextStatement(null, statement);
		}

		[ShowStatementMethod]
		public void ShowTextStatement(DialogueTextStatement author, DialogueTextStatement statement)
		{
			Show(author, statement, contentPanel, false, true, spacing);
		}

		/// <summary>
		/// Adds the author line (skipped when autor is null) and the body, then an optional spacer.
		/// A negative spaceSize uses spacing: the default -1 gives 10, while MainDialogueWindow
		/// passes 5. Only the body object is returned, or null if statement is null, so callers can
		/// attach click handlers to it or destroy it.
		/// </summary>
		protected virtual GameObject Show(DialogueTextStatement autor, DialogueTextStatement statement, RectTransform panel, bool isPlayer, bool addSpace, float additionalSize, float spaceSize = -1)
		{
			var authorObject = CreateStatement(autor, panel, isPlayer ? playerColor : otherColor, authorFontSize, 0, additionalSize);
			var statementObject = CreateStatement(statement, panel, isPlayer ? playerTextColor : otherTextColor, fontSize, textShift, additionalSize);
			if (addSpace)
			{
				CreateSpace(panel, spaceSize < 0 ? spacing : spaceSize);
			}
			// The scroll target is contentRect even when panel is a different panel.
			ScrollDown(contentRect);

			return statementObject;
		}

		protected virtual GameObject CreateSpace(RectTransform panel, float spaceSize)
		{
			// The spacer's only job is to take up height, through its size provider for
			// RecalculateHeight and its LayoutElement for the layout group.
			var statement = new GameObject();
			statement.AddComponent<RectTransform>();
			var statementBody = statement.transform as RectTransform;
			var sizeProvider = statementBody.gameObject.AddComponent<DialogueStatementSizeProvider>();
			sizeProvider.Height = spaceSize;
			// Same scale save and restore as for image items.
			var scale = statementBody.transform.localScale;
			statementBody.SetParent(panel);
			statementBody.localScale = scale;
			var statementSize = statement.AddComponent<LayoutElement>();
			statementSize.preferredHeight = spaceSize;
			panel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, RecalculateHeight(panel));
			
			return statement;
		}

		protected virtual GameObject CreateStatement(DialogueTextStatement statement, RectTransform panel,
			Color color, int fontSize, float textShift, float additionalSize)
		{
			// A null statement adds nothing. This is how a missing author is skipped.
			if (statement == null)
			{
				return null;
			}

			var statementText = new GameObject("Statement");
			
			var text = statementText.AddComponent<Text>();
			text.font = textFont;
			text.color = color;
			text.text = statement.Localized;
			text.fontSize = fontSize;
			text.verticalOverflow = VerticalWrapMode.Overflow;

			var textRect = text.transform as RectTransform;
			// The width is set before preferredHeight is read, so the text wraps at its final
			// width. For example, a 400-wide panel with textShift 20 wraps at 380. The height is
			// then preferredHeight plus additionalSize, such as 36 + 20 = 56.
			textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, panel.rect.width - textShift);
			
			var textPreferedHeight = textRect.GetComponent<Text>().preferredHeight;

			var size = textPreferedHeight + additionalSize;

			textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
			var sizeProvider = textRect.gameObject.AddComponent<DialogueStatementSizeProvider>();
			sizeProvider.Height = size;
			var statementSize = statementText.AddComponent<LayoutElement>();

			var group = panel.GetComponent<LayoutGroup>();
			// The new object is not a child yet, so this height leaves it out. When Show adds a
			// spacer afterwards, CreateSpace recalculates with the new object included.
			panel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, RecalculateHeight(panel));
			
			var scale = textRect.transform.localScale;
			textRect.SetParent(panel);
			textRect.localScale = scale;
			statementSize.preferredHeight = size;
			statementSize.preferredWidth = panel.rect.width - textShift;
			// Resets the position after reparenting; the vertical layout group then places the
			// object.
			textRect.localPosition = Vector3.zero;
			// Forces the layout to run now, so the new child is positioned at once instead of
			// waiting for the layout rebuild.
			panel.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
			return statementText;
		}

		protected virtual void Update()
		{
			// Re-applies the vertical layout every frame.
			contentPanel.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
		}

		public override void Clear()
		{
			Clear(contentPanel);
		}

		/// <summary>
		/// MainDialogueWindow overrides this to raise its finish event as well.
		/// </summary>
		public virtual void OnDialogueFinish()
		{
			Clear();
		}
	}
}
