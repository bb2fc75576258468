using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A place on the equipment for items of the wear types it is set for; a disabled frame is locked.
/// </summary>
public class EqupmentFrame : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private WearTypes type;
    [SerializeField]
    private int slot = -1;

    internal WearTypes Type
    {
        get { return type; }
    }

    internal int Slot
    {
        get { return slot; }
    }

    internal IconItem Icon { get; private set; }

    internal void Set(IconItem icon)
    {
        Icon = icon;
        if (icon != null)
        {
            icon.transform.SetParent(transform, false);
            ((RectTransform)icon.transform).anchoredPosition = Vector2.zero;
        }
    }

    public void RemoveItem()
    {
        if (Icon != null)
            Singleton<Equpment>.Instance.TakeOff(Icon);
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (Icon != null)
            UIManager.Instance.OnItemInEqupmentFrameClick(Icon);
    }
}
