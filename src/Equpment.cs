using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the player wears: one icon per frame, a frame taking the wear types it is set for. Worn
/// items are saved as WearState.Player with the slot of their frame.
/// </summary>
public class Equpment : Singleton<Equpment>
{
    public event EventManager.IconAction OnCreateItem;
    public event EventManager.IconAction OnWearItem;
    public event EventManager.IconAction OnTakeOffItem;
    public event EventManager.IconAction OnDropItem;

    [SerializeField]
    private List<EqupmentFrame> frames = new List<EqupmentFrame>();
    [SerializeField]
    private List<SpecialItemHolder> specialItemHolders = new List<SpecialItemHolder>();
    [SerializeField]
    private Text armor;
    /// <summary>
    /// One per ArmorFeature.TYPE, in its order.
    /// </summary>
    [SerializeField]
    private Text[] featureValues = new Text[0];

    public bool isActive
    {
        get { return GetComponent<CanvasGroup>().alpha == 1.0f; }
    }

    internal List<IconItem> Icons
    {
        get { return frames.FindAll(x => x.Icon != null).ConvertAll(x => x.Icon); }
    }

    internal float Weight
    {
        get
        {
            float weight = 0;
            foreach (IconItem icon in Icons)
                weight += icon.Item.TotalWeight;
            return weight;
        }
    }

    private IEnumerator Start()
    {
        while (!ItemDatabase.Instance.Ready)
        {
            yield return null;
        }
        Load();
    }

    private void OnEnable()
    {
        EventManager.Instance.OnUseSlot += UseSlot;
        EventManager.Instance.OnSaveGame += Save;
        EventManager.Instance.OnLevelReloadEnd += Reload;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnUseSlot -= UseSlot;
        EventManager.Instance.OnSaveGame -= Save;
        EventManager.Instance.OnLevelReloadEnd -= Reload;
    }

    private void Load()
    {
        foreach (BaseItem item in SQLite.Instance.GetItems(WearState.Player))
        {
            EqupmentFrame frame = FindFrame(item, Slot(item));
            if (frame == null)
                continue;
            IconItem icon = ObjectManager.Instance.GetObject(item.IconPath).GetComponent<IconItem>();
            icon.Initialize(item);
            Put(frame, icon);
            if (OnCreateItem != null)
                OnCreateItem(icon);
        }
        Inventory.Instance.UpdateWeight();
    }

    /// <summary>
    /// After a death the saved items come back: what is worn now is taken off (last frame first, so
    /// armour slots go before the armour that opens them) and destroyed.
    /// </summary>
    private void Reload()
    {
        List<IconItem> icons = Icons;
        icons.Reverse();
        foreach (IconItem icon in icons)
        {
            Free(icon);
            if (OnTakeOffItem != null)
                OnTakeOffItem(icon);
            Destroy(icon.gameObject);
        }
        Load();
    }

    private void Save()
    {
        SQLite.Instance.SaveItems(WearState.Player, Icons.ConvertAll(x => x.Item));
    }

    public void SetActive(bool enable)
    {
        CanvasGroup view = GetComponent<CanvasGroup>();
        view.alpha = enable ? 1 : 0;
        view.interactable = view.blocksRaycasts = enable;
    }

    /// <summary>
    /// Locked quick slots (while the HUD layout is edited) use nothing.
    /// </summary>
    public void SetQuickSelectActive(EqupmentFrameQuickSelect.STATE state)
    {
        foreach (EqupmentFrame frame in frames)
        {
            EqupmentFrameQuickSelect quick = frame as EqupmentFrameQuickSelect;
            if (quick != null)
                quick.State = state;
        }
    }

    public void UpdateArmor(int armor)
    {
        this.armor.text = armor.ToString();
    }

    public void UpdateArmorFeatureView(List<ArmorFeature> features)
    {
        for (int i = 0; i < featureValues.Length; i++)
        {
            int power = 0;
            foreach (ArmorFeature feature in features)
            {
                if ((int)feature.Type == i)
                    power += feature.Power;
            }
            featureValues[i].text = power.ToString();
        }
    }

    private void UseSlot(int index)
    {
        EqupmentFrameQuickSelect frame = frames.Find(x => x is EqupmentFrameQuickSelect && x.Slot == index) as EqupmentFrameQuickSelect;
        if (frame != null)
            frame.Use();
    }

    private static int Slot(BaseItem item)
    {
        if (item is UsedItem)
            return ((UsedItem)item).currentSlot;
        if (item is WeaponItem)
            return ((WeaponItem)item).currentSlot;
        return -1;
    }

    private static void SetSlot(BaseItem item, int slot)
    {
        if (item is UsedItem)
            ((UsedItem)item).currentSlot = slot;
        if (item is WeaponItem)
            ((WeaponItem)item).currentSlot = slot;
    }

    /// <summary>
    /// The unlocked frame for the item: the one of its slot, else a free one, else the first.
    /// </summary>
    private EqupmentFrame FindFrame(BaseItem item, int slot)
    {
        List<EqupmentFrame> fit = frames.FindAll(x => x.enabled && (x.Type & item.WearType) != 0);
        EqupmentFrame frame = slot >= 0 ? fit.Find(x => x.Slot == slot) : null;
        if (frame == null)
            frame = fit.Find(x => x.Icon == null);
        if (frame == null && fit.Count > 0)
            frame = fit[0];
        return frame;
    }

    private void Put(EqupmentFrame frame, IconItem icon)
    {
        frame.Set(icon);
        icon.Item.wearState = WearState.Player;
        SetSlot(icon.Item, frame.Slot);
        SpecialItemHolder holder = specialItemHolders.Find(x => x.IsFree);
        if (icon.Item is SpecialItem && holder != null)
            holder.WearItem(icon);
    }

    private void Free(IconItem icon)
    {
        EqupmentFrame frame = frames.Find(x => x.Icon == icon);
        if (frame != null)
            frame.Set(null);
        SetSlot(icon.Item, -1);
    }

    internal bool CanWear(BaseItem item)
    {
        return FindFrame(item, -1) != null;
    }

    internal void Wear(IconItem icon)
    {
        EqupmentFrame frame = FindFrame(icon.Item, -1);
        if (frame.Icon != null)
            TakeOff(frame.Icon);
        Put(frame, icon);
        Inventory.Instance.RemoveIcon(icon, false);
        if (OnWearItem != null)
            OnWearItem(icon);
    }

    /// <summary>
    /// Back to the inventory, or to the sale list while the shop shows the inventory there.
    /// </summary>
    internal void TakeOff(IconItem icon)
    {
        Free(icon);
        if (UIManager.Instance.ShopActive)
            UIManager.Instance.AddForSale(icon);
        else
            Inventory.Instance.AddIcon(icon, false);
        if (OnTakeOffItem != null)
            OnTakeOffItem(icon);
    }

    /// <summary>
    /// The player drops the item and destroys the icon (Player.Equpment_OnDropItem).
    /// </summary>
    internal void Drop(IconItem icon)
    {
        Free(icon);
        if (OnDropItem != null)
            OnDropItem(icon);
        Inventory.Instance.UpdateWeight();
    }

    /// <summary>
    /// A worn icon shown elsewhere (the sale list) goes back to its frame.
    /// </summary>
    internal void Return(IconItem icon)
    {
        EqupmentFrame frame = frames.Find(x => x.Icon == icon);
        if (frame != null)
            frame.Set(icon);
    }
}
