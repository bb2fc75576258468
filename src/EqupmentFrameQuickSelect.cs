using UnityEngine.EventSystems;

/// <summary>
/// A quick slot: a tap (or its Slot key) uses the item in it, unless locked; while the equipment is
/// open a tap shows the item's actions.
/// </summary>
public class EqupmentFrameQuickSelect : EqupmentFrame
{
    public enum STATE
    {
        None,
        Lock
    }

    internal STATE State;

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (Singleton<Equpment>.Instance.isActive)
            base.OnPointerClick(eventData);
        else
            Use();
    }

    internal void Use()
    {
        UsedItem item = Icon != null ? Icon.Item as UsedItem : null;
        if (State != STATE.Lock && item != null)
            item.UseItem();
    }
}
