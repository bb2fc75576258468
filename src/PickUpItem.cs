/*
 * A world object that holds one item, which the player collects by using it. Initialize must be
 * called before Start runs, or the object destroys itself. Disabling the object, which also
 * happens on destruction, reports it through OnDestroyPickUpItem.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour, InteractionObject
{
    public int Id { get; private set; }

    public BaseItem Item
    {
        get
        {
            return m_item;
        }
    }

    public Rigidbody Body
    {
        get
        {
            if (body != null)
                return body;

            // The Rigidbody is cached on first access, and Awake fills the cache early.
            body = GetComponent<Rigidbody>();
            return body;
        }
    }

    public Sprite GetSprite
    {
        get
        {
            if (m_icon != null)
                return m_icon;

            // The icon object is fetched and parented under this pickup. While no sprite has been
            // found, each call asks ObjectManager again.
            GameObject itemIcon = ObjectManager.Instance.GetObject(m_item.IconPath);
            if (itemIcon != null)
            {
                itemIcon.transform.SetParent(transform);
                UnityEngine.UI.Image image = itemIcon.GetComponent<UnityEngine.UI.Image>();
                if (image != null)
                {
                    m_icon = image.sprite;
                }
            }

            return m_icon;
        }
    }

    public string GetName
    {
        get
        {
            return Localization.LocalizationManager.GetLocalized(m_item.Name);
        }
    }

    private void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        if (m_item == null)
        {
            // An item that was never initialized does not stay in the scene.
            Destroy(gameObject);
        }
    }

    private void OnDisable()
    {
        if (EventManager.Instance.OnDestroyPickUpItem != null)
            EventManager.Instance.OnDestroyPickUpItem(this);
    }

    public void Initialize(int id, BaseItem item)
    {
        m_item = item;
        // Initialize(BaseItem) sets Id to -1 instead, marking a pickup without an id.
        Id = id;
    }

    public void Initialize(BaseItem item)
    {
        m_item = item;
        Id = -1;
    }

    public void OnUse(Player actor)
    {
        EventManager.Instance.PickUp(m_item);
        AudioManager.Instance.PlaySound("pickUpItem");
        Destroy(gameObject);
    }

    public bool CanInteract(Player actor)
    {
        return true;
    }

    private Sprite m_icon;
    private BaseItem m_item;
    private Rigidbody body;
}
