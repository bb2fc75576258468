/*
 * Lets the player drag the on-screen game buttons to new places and keeps those places between
 * sessions. ChangeMode switches edit mode on and off. While it is on, Update follows the first
 * touch: SelectGameButton picks the button under it and SetGameButtonPosition moves that button.
 * Positions are read from PlayerSaveManager in Start and written when the save button is pressed.
 * SetTopBar swaps the default and options item groups, and returning to Default calls Reset, which
 * leaves edit mode and re-hides buttons that were shown only for editing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class GameUI : MonoBehaviour
{
	/// <summary>
	/// Settings key shared by LoadButtonsPosition and SaveButtonsPosition.
	/// </summary>
	private const string saveName = "buttonsPosition";
	public enum TopBarState
	{
		Default,
		Options
	}
	public enum Mode
	{
		None,
		Edit
	}

	public TopBarState State { get; private set; }
	public Mode EditMode { get; private set; }

	public Button openOptions, closeOptions, totalSettings, buttonsSettings, exitGame;
	[SerializeField] RectTransform[] gameButton, optionsUIItems, defaultUIItems;
	public Button  saveButtons;
	[SerializeField] Text editModeDescription;
	[SerializeField] RectTransform topBar, bottomBar;
	[SerializeField] Image optionsBacklight, settingsBacklight;

	/// <summary>
	/// Buttons that were inactive and were switched on only so they could be placed; leaving edit
	/// mode switches them off again and empties the list.
	/// </summary>
	List<RectTransform> changeList = new List<RectTransform>();
	/// <summary>
	/// Button picked when the touch began; null when the touch began over no button, so Moved and
	/// Ended then do nothing.
	/// </summary>
	RectTransform selectedRect;

	void Start()
	{
		LoadButtonsPosition();

		if ( editModeDescription.enabled )
			editModeDescription.enabled = false;

		saveButtons.onClick.AddListener( SaveButtonsPosition );

		if ( saveButtons.gameObject.activeSelf )
			saveButtons.gameObject.SetActive( false );
		optionsBacklight.enabled = true;
		settingsBacklight.enabled = false;
	}

	void Update()
	{
		if ( EditMode == Mode.Edit )
		{
			// Only the first touch is read, and other fingers are ignored.
			if ( Input.touchCount > 0 )
			{
				switch( Input.touches[ 0 ].phase )
				{
					case TouchPhase.Began:
						SelectGameButton( Input.touches[ 0 ].position );
						break;
					case TouchPhase.Moved:
						if ( selectedRect != null )
							SetGameButtonPosition( Input.touches[ 0 ].position );
						break;
					// The button gets the final point, but selectedRect stays set until the next
					// Began reselects.
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						if ( selectedRect != null )
							SetGameButtonPosition( Input.touches[ 0 ].position );
						break;
				}
			}
		}
	}

	void SelectGameButton( Vector3 position )
	{
		for ( int i = 0; i < gameButton.Length; i++ )
		{
			// When buttons overlap, the first one in array order wins.
			if ( RectTransformUtility.RectangleContainsScreenPoint( gameButton[ i ], position ) )
			{
				selectedRect = gameButton[ i ];
				return;
			}
		}
		// A touch that starts on empty space drops the current selection.
		if ( selectedRect != null )
			selectedRect = null;
	}

	void SetGameButtonPosition( Vector3 position )
	{
		Vector2 point;

		// The null camera is the value Unity expects for a Screen Space Overlay canvas; the point
		// is relative to this object's rect and is written as the button's localPosition.
		RectTransformUtility.ScreenPointToLocalPointInRectangle( (RectTransform)transform, position, null, out point );
		selectedRect.localPosition = point;
	}

	void LoadButtonsPosition()
	{
		// Stored entries are read by index into gameButton, in the same order; buttons past the end
		// of a shorter saved array keep their place, and reordering buttons in the inspector shifts
		// which saved rect each button gets.
		SerializableRectTransform[] data = PlayerSaveManager.GetSettings<SerializableRectTransform[]>( saveName );
		// When no data comes back, the buttons keep their scene positions.
		if ( data != null )
		{
			for ( int i = 0; i < gameButton.Length && i < data.Length; i++ )
				data[ i ].SetupRectTransform( ref gameButton[ i ] );
		}
	}

	void SaveButtonsPosition()
	{
		// One entry per button, in gameButton order, so LoadButtonsPosition can match them by
		// index.
		SerializableRectTransform[] data = new SerializableRectTransform[ gameButton.Length ];
		if ( gameButton != null )
		{
			for ( int i = 0; i < gameButton.Length; i++ )
				data[ i ] = new SerializableRectTransform( gameButton[ i ] );
		}
		PlayerSaveManager.UpdateSettings( saveName, data );
	}

	void Reset()
	{
		// Leaving edit mode through ChangeMode already empties changeList, so the loop below only
		// acts on anything still listed.
		if ( EditMode == Mode.Edit )
			ChangeMode();
		editModeDescription.enabled = false;
		saveButtons.gameObject.SetActive( false );
		if ( changeList.Count > 0 )
		{
			for ( int i = 0; i < changeList.Count; i++ )
				changeList[ i ].gameObject.SetActive( false );

			changeList.Clear();
		}
	}

	public void ChangeMode()
	{
		if ( EditMode == Mode.None )
		{
			// Entering edit mode disables each button's Button, or else its EventTrigger, so
			// touches move buttons instead of pressing them; StartEditButtons runs once per
			// element of gameButton.
			editModeDescription.enabled = true;
			saveButtons.gameObject.SetActive( true );
			foreach ( var rect in gameButton )
			{
				UIManager.Instance.Binoculars.StartEditButtons();
				if ( !rect.gameObject.activeSelf )
				{
					rect.gameObject.SetActive( true );
					changeList.Add( rect );
				}
				var button = rect.GetComponent<Button>();
				if ( button != null )
					button.interactable = false;
				else
				{
					var trigger = rect.GetComponent<EventTrigger>();
					if ( trigger != null )
						trigger.enabled = false;
				}
			}
			optionsBacklight.enabled = false;
			settingsBacklight.enabled = true;
			EditMode = Mode.Edit;
		}
		else
		{
			// Leaving edit mode restores interaction, switches off the buttons recorded in
			// changeList and swaps the backlights back.
			editModeDescription.enabled = false;
			saveButtons.gameObject.SetActive( false );
			foreach ( var rect in gameButton )
			{
				UIManager.Instance.Binoculars.StopEditButtons();
				var button = rect.GetComponent<Button>();
				if ( button != null )
					button.interactable = true;
				else
				{
					var trigger = rect.GetComponent<EventTrigger>();
					if ( trigger != null )
						trigger.enabled = true;
				}
			}
			if ( changeList.Count > 0 )
			{
				for ( int i = 0; i < changeList.Count; i++ )
					changeList[ i ].gameObject.SetActive( false );

				changeList.Clear();
			}
			optionsBacklight.enabled = true;
			settingsBacklight.enabled = false;
			EditMode = Mode.None;
		}
	}

	public void SetActive( bool enable )
	{
		topBar.gameObject.SetActive( enable );
		bottomBar.gameObject.SetActive( enable );
	}

	public void SetTopBar( TopBarState state )
	{
		// Asking for the current state does nothing, so repeat calls don't run Reset again.
		if ( State != state )
		{
			switch ( state )
			{
				case TopBarState.Default:
					// Hide UI
					foreach ( var item in optionsUIItems )
						item.gameObject.SetActive( false );
					foreach ( var item in defaultUIItems )
						item.gameObject.SetActive( true );
					// Returning to Default also ends edit mode and saves nothing.
					Reset();
					optionsBacklight.enabled = true;
					settingsBacklight.enabled = false;
					break;
				case TopBarState.Options:
					// Unhide UI
					foreach ( var item in defaultUIItems )
						item.gameObject.SetActive( false );
					foreach ( var item in optionsUIItems )
						item.gameObject.SetActive( true );
					optionsBacklight.enabled = true;
					settingsBacklight.enabled = false;
					break;
			}
			State = state;
		}
	}
}
