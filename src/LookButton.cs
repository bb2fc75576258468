/*
 * Shows the name of the current interaction object on a button. Subscriptions to EventManager
 * exist only while the object is enabled. Zoom and conversation events hide or show the text's
 * object, while SetText turns the Text component on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LookButton : MonoBehaviour
{
	Button m_button;
	Text m_text;
	private InteractionObject m_InteractionObject;

	/// <summary>
	/// Reports the Text component's enabled flag, not whether its object is hidden.
	/// </summary>
	public bool isActive
	{
		get
		{
			return m_text.enabled;
		}
	}

	void Awake()
	{
		m_button = GetComponent<Button>();
		m_text = GetComponentInChildren<Text>();
		if ( m_text.enabled )
			m_text.enabled = false;
	}

	void OnEnable()
	{
		EventManager.Instance.OnGetInteractionObject += SetText;
		EventManager.Instance.OnWeaponZoom += HideText;
		EventManager.Instance.OnStartConversation += Hide;
		EventManager.Instance.OnStopConversation += Unhide;
	}

	void OnDisable()
	{
		EventManager.Instance.OnGetInteractionObject -= SetText;
		EventManager.Instance.OnWeaponZoom -= HideText;
		EventManager.Instance.OnStartConversation -= Hide;
		EventManager.Instance.OnStopConversation -= Unhide;
	}

	void Hide()
	{
		HideText( true );
	}

	void Unhide()
	{
		HideText( false );
	}

	void HideText( bool hide )
	{
		// Toggles the object and not the component, so it does not change isActive.
		m_text.gameObject.SetActive( !hide );
	}

	public void AddListener( UnityAction action )
	{
		// Fetches the Button on demand when AddListener is called before Awake.
		if ( m_button != null )
			m_button.onClick.AddListener( action );
		else
		{
			m_button = GetComponent<Button>();
			m_button.onClick.AddListener( action );
		}
	}

	public void SetText( InteractionObject interactionObject )
	{
		if ( ( interactionObject != null ) && ( interactionObject.GetName != null ) )
		{
			if ( !m_text.enabled )
				m_text.enabled = true;
			m_text.text = interactionObject.GetName;

            m_button.interactable = true;
		}
		else
		{
			if ( m_text.enabled )
			{
				m_text.enabled = false;
                m_button.interactable = false;
			}
		}

		m_InteractionObject = interactionObject;
	}

	public void SetTextEnabled( bool enabled )
	{
		// The exclusive-or only lets a real change through, and only after an interaction object
		// has been set.
		if ( m_InteractionObject != null && m_text.enabled ^ enabled )
			m_text.enabled = enabled;
	}
}
