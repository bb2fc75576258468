/*
 * Shows one inventory item as a clickable icon with a count label. Initialize links the item's
 * callbacks to the icon, so stack changes update the label and each use goes to EventManager. A
 * click is passed to UIManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent( typeof( Image ) )]
public class IconItem : MonoBehaviour, IPointerClickHandler
{
	[SerializeField] Text count;
	[HideInInspector] public ItemSize position = ItemSize.Zero;
	Image m_image;
	public BaseItem Item { get; private set; }
	public string Count { get { return count.text; } }
	/// <summary>
	/// Looks up and caches the Image the first time it is read, so it works even before Start.
	/// </summary>
	public Image Image
	{
		get
		{
			if ( m_image != null )
				return m_image;
			m_image = GetComponent<Image>();
			return m_image;
		}
		private set
		{
			m_image = value;
		}
	}

	protected virtual void Start()
	{
		m_image = GetComponent<Image>();
	}

	void SendUsedItem()
	{
		EventManager.Instance.UseItem( this );
	}

	public void Initialize( BaseItem item )
	{
		Item = item;
		var stackableItem = item as StackableItem;
		if ( stackableItem != null )
		{
			stackableItem.OnUpdateCount = UpdateTextLabel;
			UpdateTextLabel( stackableItem.Count );
		}
		var usedItem = item as UsedItem;
		if ( usedItem != null )
			usedItem.OnUseItem = UseUsedItem;
	}

	void UseUsedItem()
	{
		SendUsedItem();
		// The icon removes itself once a used item's count reaches zero.
		if ( Item.Count == 0 )
			Destroy( gameObject );
	}

	void UpdateTextLabel( int itemCount )
	{
		// A count of zero or less shows an empty label; 3 shows "3".
		if ( itemCount > 0 )
			count.text = itemCount.ToString();
		else
			count.text = string.Empty;
	}

	public void OnPointerClick( PointerEventData eventData )
	{
		UIManager.Instance.OnItemClick( this );
	}
}
