/*
 * Shop panel that runs either a sell list or a buy list. Items move between an all-items holder
 * and a selected-items holder, and totalPrice tracks the selected value, multiplied by the NPC
 * markup in buy mode. The button raises the static OnShopAction with the price and a callback. The
 * handler reports back through Buy or Sell, which move money and icons and raise
 * OnUpdateTotalMoney so every enabled window refreshes its money label. Visibility is driven
 * through a CanvasGroup rather than by deactivating the object. LoadItems or AddIcons must set the
 * current NPC before buy-mode pricing or NPC money text is used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries the window mode, the total price and the callback the shop handler invokes with whether
/// the deal succeeded.
/// </summary>
public class ShopArgs : System.EventArgs
{
    public Window.Type type;
    public float price;

    public System.Action<bool> success;

    public ShopArgs(Window.Type type, float price, System.Action<bool> success)
    {
        this.type = type;
        this.price = price;
        this.success = success;
    }
}

public class Window : MonoBehaviour
{
    #region Event

    /// <summary>
    /// Static, so every Window raises the same event and one subscriber elsewhere decides each
    /// transaction.
    /// </summary>
    public static event System.EventHandler<ShopArgs> OnShopAction;

    /// <summary>
    /// Also static: raising it from one window makes every enabled window, each subscribed in
    /// OnEnable, refresh its money text.
    /// </summary>
    public static event System.EventHandler OnUpdateTotalMoney;

    #endregion

    #region Type
    public enum Type
    {
        Sell,
        Buy
    }
    #endregion

    #region Fields

    [SerializeField]
    private Type type;

    [SerializeField]
    private Image photo;

    [SerializeField]
    private Text bottomText;

    [SerializeField]
    private CellHolder allItems;

    [SerializeField]
    private CellHolder selectedItems;

    [SerializeField]
    private Button button;

    [SerializeField]
    private Text discription;

    [SerializeField]
    private Text totalMoney;

    [SerializeField]
    private ScrollRect[] m_ScrollRectArray;

    /// <summary>
    /// Sum of the selected items' prices; it is reset to 0 after each completed deal and when the
    /// window is closed.
    /// </summary>
    private float totalPrice = 0;

    private CanvasGroup view;

    private NPC curNPC;

    #endregion

    #region Properties

    public bool isActive
    {
        get
	    {
            // An exact comparison works because SetActive writes exactly 1 or 0.
            return view.alpha == 1.0f;
	    }
    }

    #endregion

    #region Private methods

    private void ShopAction(ShopArgs args)
    {
        if(OnShopAction != null)
        {
            OnShopAction(this, args);
        }
    }

    private void UpdateTotalMoney()
    {
        if(OnUpdateTotalMoney != null)
        {
            OnUpdateTotalMoney(this, System.EventArgs.Empty);
        }
    }

    private void OnEnable()
    {
        OnUpdateTotalMoney += UpdateMoneyText;

        // Only the sell window tracks the player's inventory: wearing an item takes it off sale,
        // and using an item refreshes weights.
        if (type == Type.Sell)
        {
            Equpment.Instance.OnWearItem += RemoveFromSale;
            EventManager.Instance.OnUseItem += UpdateAllItems;
        }

        EventManager.Instance.OnItemBacklight += allItems.ChangeItemBacklight;
        EventManager.Instance.OnHighlightWeaponItemForAmmo += HighlightWeaponForAmmo;

        EventManager.Instance.OnPropertiesPopupStateChanged += OnPropertyesWindowStateChanged;
    }

    private void OnPropertyesWindowStateChanged(bool state)
    {
        button.interactable = !state;
    }

    private void OnDisable()
    {
        OnUpdateTotalMoney -= UpdateMoneyText;

        if (type == Type.Sell)
        {
            Equpment.Instance.OnWearItem -= RemoveFromSale;
            EventManager.Instance.OnUseItem -= UpdateAllItems;
        }

        EventManager.Instance.OnPropertiesPopupStateChanged -= OnPropertyesWindowStateChanged;
        EventManager.Instance.OnHighlightWeaponItemForAmmo -= HighlightWeaponForAmmo;
        EventManager.Instance.OnItemBacklight -= allItems.ChangeItemBacklight;
    }

    public List<IconItem> GetWeaponIcons(AmmoItem ammo)
    {
        // Matches icons whose item is a weapon using this ammo; selected icons come first in the
        // returned list, then unselected ones.
        var query = new System.Predicate<IconItem>(x =>
        {
            var weaponItem = x.Item as WeaponItem;
            return weaponItem != null && weaponItem.Ammo.Equals(ammo);
        });

        List<IconItem> icons = selectedItems.icons.FindAll(query);
        List<IconItem> listed = allItems.icons.FindAll(query);
        icons.AddRange(listed);

        return icons;
    }

    private void HighlightWeaponForAmmo(BaseItem ammo, bool state)
    {
        // The highlight goes through the shared ItemBacklight event, which allItems also listens
        // to, rather than being set directly.
        var icons = GetWeaponIcons(ammo as AmmoItem);
        for (int i = 0; i < icons.Count; i++)
        {
            var icon = icons[i];
            EventManager.Instance.ItemBacklight(icon.Item, state);
        }
    }

    private void UpdateAllItems(IconItem icon)
    {
        // Ignored while hidden; an item used down to a count of 0 is removed from the list.
        if (this.isActive)
        {
            this.allItems.RecalculateWeight();
            if (((UsedItem)icon.Item).Count == 0)
            {
                this.allItems.MoveIcon(icon, false);
            }
        }
    }

    private void Awake()
    {
        button.onClick.AddListener(OnButtonClick);

        // The CanvasGroup must be fetched before isActive is read below, since isActive reads its
        // alpha.
        view = GetComponent<CanvasGroup>();

        allItems.OnUpdateWeight = UpdateBottomTextLabel;
        selectedItems.OnUpdateWeight = UpdateTopTextLabel;

        UpdateBottomTextLabel();
        UpdateTopTextLabel();

        // A window authored as visible starts hidden.
        if (isActive)
        {
            SetActive(false);
        }
    }

    private void OnButtonClick()
    {
        // With nothing selected (price 0 or less), no event is raised.
        if (totalPrice <= 0)
        {
            return;
        }
        if (type == Type.Buy)
        {
            // Passing Buy or Sell as the callback lets the handler report the outcome back to this
            // window.
            ShopAction(new ShopArgs(type, totalPrice, Buy));
        }
        else
        {
            ShopAction(new ShopArgs(type, totalPrice, Sell));
        }
    }

    private void Buy(bool success)
    {
        if (success)
        {
            // On success the NPC is credited with the price. Each bought icon is released from the
            // selected list and handed to UIManager as a sell icon, then the list is cleared.
            curNPC.Money += totalPrice;
            totalPrice = 0;
            foreach (var item in selectedItems.icons)
            {
                selectedItems.MoveIcon(item, true);
                UIManager.Instance.AddSellIcon(item);
            }
            selectedItems.Clear();
            UpdateTotalMoney();
            AudioManager.Instance.PlaySound("onBuyClick");
            return;
        }

        // On failure the player is told in the message that there is not enough money to buy.
        EventManager.Instance.PostMessage("Недостаточно денег для покупки");
    }

    private void Sell(bool success)
    {
        if (success)
        {
            // On a successful sale the player is credited and the sold icons are handed to
            // UIManager as buy icons.
            Player.Instance.Money += totalPrice;
            totalPrice = 0;
            foreach (var item in selectedItems.icons)
            {
                selectedItems.MoveIcon(item, true);
                UIManager.Instance.AddBuyIcon(item);
            }
            selectedItems.icons.Clear();
            UpdateTotalMoney();
            AudioManager.Instance.PlaySound("onSellClick");
            return;
        }

        // A refused sale hands TryForceSell the ForceSell callback and the NPC's current money.
        EventManager.Instance.TryForceSell(ForceSell, curNPC.Money);
    }

    private void ForceSell()
    {
        if (curNPC != null)
        {
            // The player takes all of the NPC's money, whatever the price: items worth 500 with
            // the NPC holding 300 give the player 300 and leave the NPC and totalPrice at 0.
            Player.Instance.Money += curNPC.Money;
            curNPC.Money = totalPrice = 0;
            foreach (var item in selectedItems.icons)
            {
                selectedItems.MoveIcon(item, true);
                UIManager.Instance.AddBuyIcon(item);
            }
            selectedItems.icons.Clear();
            UpdateTotalMoney();
        }
    }

    #endregion

    #region Public methods

    public void SetActive(bool enable)
    {
        // Alpha, interactable and raycast blocking hide the panel without deactivating the
        // GameObject, so the OnEnable subscriptions stay live.
        view.alpha = enable ? 1 : 0;
        view.interactable = enable;
        view.blocksRaycasts = enable;

        if (enable)
        {
            UpdateMoneyText();

            // Each list scrolls back to the top on opening; null entries are skipped.
            foreach (ScrollRect scrollRect in m_ScrollRectArray)
            {
                if (scrollRect != null)
                    scrollRect.verticalNormalizedPosition = 1;
            }
        }
    }

    public void CreateItem(BaseItem item)
    {
        allItems.CreateItem(item);
    }

    public void SetPhoto(Sprite sprite)
    {
        if (photo != null)
        {
            // A null sprite hides the photo instead of showing an empty image.
            if (sprite != null)
            {
                photo.sprite = sprite;
                photo.enabled = true;
            }
            else if (photo.enabled)
            {
                photo.enabled = false;
            }
        }
    }

    public void LoadItems(NPC npc)
    {
        curNPC = npc;
        foreach (var item in npc.GetItems())
        {
            allItems.CreateItem(item, true);
        }
    }

    public void AddIcons(NPC npc)
    {
        curNPC = npc;
        var inventoryIcons = Inventory.Instance.GetIcons();

        // Inventory icons join the holder's list first; the loop below only positions them.
        allItems.icons.AddRange(inventoryIcons);

        foreach (var icon in inventoryIcons)
        {
            // Items worn by the player are positioned only if they carry the QuickSelect flag;
            // other worn items stay in the list but are not positioned.
            if (icon.Item.wearState == WearState.Player && (icon.Item.WearType & WearTypes.QuickSelect) != WearTypes.QuickSelect)
                continue;
            if (icon.Item.wearState == WearState.Player)
            {
                allItems.SetItemPosition(icon);
                icon.Item.wearState = WearState.Player;
            }
            else
            {
                allItems.SetItemPosition(icon);
            }
        }
        allItems.RecalculateWeight();
    }

    public void CloseBuyWindow()
    {
        // Every listed and selected item goes back into the NPC's stock before the icons are
        // destroyed.
        foreach (var item in allItems.icons)
        {
            curNPC.AddItem(item.Item);
        }

        foreach (var item in selectedItems.icons)
        {
            curNPC.AddItem(item.Item);
        }

        allItems.DestroyItems();
        selectedItems.DestroyItems();
        totalPrice = 0;

        UpdateTopTextLabel();
    }

    public void CloseSellWindow()
    {
        // Null entries are removed so that only live icons are returned to the inventory.
        allItems.icons.RemoveAll(icon =>
        {
            return icon == null;
        });

        selectedItems.icons.RemoveAll(icon =>
        {
            return icon == null;
        });

        Inventory.Instance.AddIcons(allItems.icons);
        Inventory.Instance.AddIcons(selectedItems.icons);

        totalPrice = 0;
        UpdateTopTextLabel();

        allItems.Clear();
        selectedItems.Clear();
    }

    public void MoveItem(IconItem icon, int count)
    {
        var stackable = icon.Item as StackableItem;

        if (stackable != null)
        {
            // Moving a whole stack transfers the icon itself. A partial move, for example 3 out of
            // 10, leaves 7 in the listed stack and creates a copy of 3 in the selection. The price
            // below then uses that copy, since stackable now refers to it.
            if (stackable.Count == count)
            {
                allItems.MoveIcon(icon, true);
                allItems.icons.Remove(icon);
                selectedItems.AddIcon(icon, count);
            }
            else
            {
                stackable.Count -= count;
                stackable = stackable.Copy(count) as StackableItem;
                selectedItems.CreateItem(stackable);
                allItems.RecalculateWeight();
            }
        }
        else
        {
            allItems.MoveIcon(icon, true);
            allItems.icons.Remove(icon);
            selectedItems.AddIcon(icon, count);
        }

        // Sell mode adds the item price; buy mode applies the NPC markup, so a TotalPrice of 100
        // with a markup of 1.5 adds 150.
        if (type == Type.Sell)
        {
            if (stackable != null)
            {
                totalPrice += stackable.TotalPrice;
            }
            else
            {
                totalPrice += icon.Item.TotalPrice;
            }
        }
        else
        {
            if (stackable != null)
            {
                totalPrice += stackable.TotalPrice * curNPC.Markup;
            }
            else
            {
                totalPrice += icon.Item.TotalPrice * curNPC.Markup;
            }
        }
        UpdateTopTextLabel();
    }

    public void RemoveItem(IconItem icon, int count)
    {
        var stackable = icon.Item as StackableItem;

        if (stackable != null)
        {
            // This mirrors MoveItem in reverse, splitting partial stacks the same way and
            // subtracting the same amounts.
            if (stackable.Count == count)
            {
                selectedItems.MoveIcon(icon, true);
                selectedItems.icons.Remove(icon);
                allItems.AddIcon(icon, count);
            }
            else
            {
                stackable.Count -= count;
                stackable = stackable.Copy(count) as StackableItem;
                allItems.CreateItem(stackable);
                selectedItems.RecalculateWeight();
            }
        }
        else
        {
            selectedItems.MoveIcon(icon, true);
            selectedItems.icons.Remove(icon);
            allItems.AddIcon(icon, count);
        }

        if (type == Type.Sell)
        {
            if (stackable != null)
            {
                totalPrice -= stackable.TotalPrice;
            }
            else
            {
                totalPrice -= icon.Item.TotalPrice;
            }
        }
        else
        {
            if (stackable != null)
            {
                totalPrice -= stackable.TotalPrice * curNPC.Markup;
            }
            else
            {
                totalPrice -= icon.Item.TotalPrice * curNPC.Markup;
            }
        }
        UpdateTopTextLabel();
    }

    public void AddIcon(IconItem icon)
    {
        allItems.AddIcon(icon, icon.Item.Count);
    }

    private void UpdateBottomTextLabel()
    {
        // Shows the listed weight in kilograms against the player's limit in sell mode, or the
        // NPC's limit in buy mode.
        if (type == Type.Sell)
        {
            bottomText.text = string.Format("Общий вес: {0:N2} кг (max {1:N2} кг)", allItems.TotalWeight, Config.maxWeight);
        }
        else
        {
            bottomText.text = string.Format("Общий вес: {0:N2} кг (max {1:N2} кг)", allItems.TotalWeight, Config.maxNPCWeight);
        }
    }

    private void UpdateTopTextLabel()
    {
        // Shows the selected price in RU and the weight of the selection.
        discription.text = string.Format("{0:N2} RU ({1:N2} кг)", totalPrice, selectedItems.TotalWeight);
    }

    private void UpdateMoneyText()
    {
        if (type == Type.Sell)
        {
            totalMoney.text = string.Format("{0:N2} RU", Player.Instance.Money);
        }
        else
        {
            totalMoney.text = string.Format("{0:N2} RU", curNPC.Money);
        }
    }

    /// <summary>
    /// This EventHandler-shaped overload lets the method subscribe to OnUpdateTotalMoney, and its
    /// output matches the parameterless version.
    /// </summary>
    private void UpdateMoneyText(object sender, System.EventArgs args)
    {
        if (type == Type.Sell)
        {
            totalMoney.text = string.Format("{0:N2} RU", Player.Instance.Money);
        }
        else
        {
            totalMoney.text = string.Format("{0:N2} RU", curNPC.Money);
        }
    }

    public void AddForSale(IconItem icon)
    {
        if (this.isActive)
        {
            this.allItems.SetItemPosition(icon);
        }
    }

    private void RemoveFromSale(IconItem icon)
    {
        // Only non-stackable items are taken off sale when worn, and only while the sell window is
        // visible.
        if (this.isActive && this.type == Type.Sell && !(icon.Item is StackableItem))
        {
            allItems.MoveIcon(icon, false);
        }
    }

    public void ChangeAllItemBacklight(IconItem item, bool enable)
    {
        allItems.ChangeItemBacklight(item, enable);
    }

    public void ChangeSelectedItemBacklight(IconItem item, bool enable)
    {
        selectedItems.ChangeItemBacklight(item, enable);
    }

    #endregion
}
