using UnityEngine;
using UnityEngine.UI;
using Localization;

/// <summary>
/// Fills in one stat line with an icon, a label and a value, and makes it visible.
/// </summary>
public class ItemPropertiesLine : BaseUIWindow
{
	[SerializeField] Image skin;
	[SerializeField]Text text, count;

	public void Setup( ItemProperties.LineDescription description, string count )
	{
		if ( !skin.gameObject.activeSelf )
			skin.gameObject.SetActive( true );
		// Without a sprite, the Image component is disabled but its object stays active.
		if ( description.sprite != null ) {
			if ( !skin.enabled )
				skin.enabled = true;
			skin.sprite = description.sprite;
		} else if ( skin.enabled )
			skin.enabled = false;

		text.text = description.text;
		this.count.text = count;
		SetActive( true );
	}
	public void Close()
	{
		SetActive( false );
	}
}
