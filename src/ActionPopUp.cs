/*
 * Pops up for a clicked inventory icon and offers only the actions that fit it. ShowActions reads
 * the item's WearState and goes through Show, which remembers the icon and item and switches the
 * buttons on or off. Every button handler first calls Pick, which returns the remembered icon and
 * closes the popup, clearing its highlights. The handler then acts through Equpment, DropBag,
 * Inventory or UIManager. Trade actions ask for a quantity first when the item is a stack of more
 * than one.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The actions that fit a clicked icon, chosen by where it is (its WearState) and what it is.
/// </summary>
public class ActionPopUp : BaseUIWindow
{
    [SerializeField]
    private Text itemName;
    [SerializeField]
    private Button use, wear, takeOff, drop, take, info, unload, buy, sell, remove, close;

    /// <summary>
    /// Set by Show and read by every handler. Closing clears neither field.
    /// </summary>
    private IconItem icon;
    private BaseItem item;

    protected override void Awake()
    {
        base.Awake();
        use.onClick.AddListener(Use);
        wear.onClick.AddListener(() => Singleton<Equpment>.Instance.Wear(Pick()));
        takeOff.onClick.AddListener(() => Singleton<Equpment>.Instance.TakeOff(Pick()));
        drop.onClick.AddListener(Drop);
        take.onClick.AddListener(() => Singleton<DropBag>.Instance.Take(Pick()));
        info.onClick.AddListener(Info);
        unload.onClick.AddListener(Unload);
        buy.onClick.AddListener(() => Trade(UIManager.Instance.MoveForBuy));
        sell.onClick.AddListener(() => Trade(UIManager.Instance.MoveForSell));
        // The remove button reads the remembered item when clicked. Items in ItemsForBuy go to
        // RemoveFromBuy and all others to RemoveFromSell. The cast gives the conditional a single
        // delegate type.
        remove.onClick.AddListener(() => Trade(item.wearState == WearState.ItemsForBuy ? (PopUpHowMany.Response)UIManager.Instance.RemoveFromBuy : UIManager.Instance.RemoveFromSell));
        close.onClick.AddListener(OnCloseButtonClick);
    }

    public void ShowActions(IconItem icon)
    {
        WearState state = icon.Item.wearState;
        // A worn item gets the equipment-frame buttons instead of the state-based ones below.
        if (state == WearState.Player)
        {
            ShowEqupmentFrameActions(icon);
            return;
        }
        bool carried = state == WearState.Inventory;
        // Use, wear, drop and unload are possible only for items carried in the Inventory. An item
        // in the Bag shows just take, info and close, because info and close are never switched
        // off.
        Show(icon, carried, carried && Singleton<Equpment>.Instance.CanWear(icon.Item), false, carried);
        take.gameObject.SetActive(state == WearState.Bag);
        buy.gameObject.SetActive(state == WearState.AllBuyItems);
        sell.gameObject.SetActive(state == WearState.AllSaleItems);
        remove.gameObject.SetActive(state == WearState.ItemsForBuy || state == WearState.ItemsForSale);
    }

    public void ShowEqupmentFrameActions(IconItem icon)
    {
        // A worn item can be used, taken off and dropped, but not worn again.
        Show(icon, true, false, true, true);
        foreach (Button button in new[] { take, buy, sell, remove })
            button.gameObject.SetActive(false);
    }

    private void Show(IconItem icon, bool own, bool canWear, bool worn, bool canDrop)
    {
        // An already open popup is closed first, so the previous icon's highlights are cleared
        // before the icon is replaced.
        if (isActive)
            OnCloseButtonClick();
        this.icon = icon;
        item = icon.Item;
        WeaponItem weapon = item as WeaponItem;
        itemName.text = LocalizationManager.GetLocalized(item.Name);
        use.gameObject.SetActive(own && item is UsedItem);
        wear.gameObject.SetActive(canWear);
        takeOff.gameObject.SetActive(worn);
        drop.gameObject.SetActive(canDrop);
        // Unload appears only for an owned weapon whose Ammo exists and has a count above zero.
        unload.gameObject.SetActive(own && weapon != null && weapon.Ammo != null && weapon.Ammo.Count > 0);
        SetActive(true);
    }

    /// <summary>
    /// Clears the highlights that UIManager set for the icon.
    /// </summary>
    public void OnCloseButtonClick()
    {
        if (icon != null)
        {
            Inventory.Instance.ChangeItemBacklight(icon, false);
            Singleton<DropBag>.Instance.ChangeItemBacklight(icon, false);
            UIManager.Instance.DisableShopBacklight(icon);
        }
        // For a weapon, its loaded ammo is unhighlighted. For ammo, the weapons that take it are
        // unhighlighted.
        if (item is WeaponItem)
            EventManager.Instance.ItemBacklight(((WeaponItem)item).Ammo, false);
        if (item is AmmoItem)
            EventManager.Instance.HighllightWeaponForAmmo((AmmoItem)item, false);
        SetActive(false);
    }

    private IconItem Pick()
    {
        // The icon is captured before closing, so the action always runs after the highlights are
        // cleared.
        IconItem picked = icon;
        OnCloseButtonClick();
        return picked;
    }

    private void Use()
    {
        ((UsedItem)Pick().Item).UseItem();
    }

    /// <summary>
    /// While a bag is open a carried item goes into it instead of onto the ground.
    /// </summary>
    private void Drop()
    {
        IconItem picked = Pick();
        // A worn item is dropped through Equpment, whether or not a bag is open.
        if (picked.Item.wearState == WearState.Player)
            Singleton<Equpment>.Instance.Drop(picked);
        else if (Singleton<DropBag>.Instance.isActive)
            Singleton<DropBag>.Instance.Put(picked);
        else
            Inventory.Instance.Drop(picked);
    }

    private void Info()
    {
        BaseItem shown = Pick().Item;
        // Properties popup state is set to true before the window opens and back to false through
        // the window's close callback.
        EventManager.Instance.SendOnPropertiesPopupStateChanged(true);
        UIManager.Instance.ShowPropertiesWindow(shown, () => EventManager.Instance.SendOnPropertiesPopupStateChanged(false));
    }

    /// <summary>
    /// The rounds go to the inventory, or to the sale list while the shop shows the inventory there.
    /// </summary>
    private void Unload()
    {
        // Unload returns the rounds taken from the weapon, and they are placed according to
        // whether the shop is active.
        AmmoItem ammo = ((WeaponItem)Pick().Item).Unload();
        if (UIManager.Instance.ShopActive)
            UIManager.Instance.CreateSellIcon(ammo);
        else
            Inventory.Instance.AddItem(ammo);
    }

    /// <summary>
    /// A stack asks how many first.
    /// </summary>
    private void Trade(PopUpHowMany.Response response)
    {
        IconItem picked = Pick();
        // Only a StackableItem with a Count above 1 opens the select window, which is capped at
        // that count. Anything else goes straight through with its whole count, e.g.
        // response(picked, 1).
        if (picked.Item is StackableItem && picked.Item.Count > 1)
            UIManager.Instance.ShowSelectWindow(response, picked, picked.Item.Count);
        else
            response(picked, picked.Item.Count);
    }
}
