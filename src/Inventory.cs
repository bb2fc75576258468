/*
 * Instance is set in Awake; Start waits frame by frame until ItemDatabase is ready and then loads
 * the carried items, and a level reload loads them again. Every path that moves an icon in or out
 * goes through the CellHolder and ends in UpdateWeight, which adds the worn weight, rewrites the
 * label and reports the total to EventManager. The static events tell listeners which item was
 * added, dropped or removed.
 */
using System.Collections;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The items the player carries. Weight counts them and what the player wears; it is announced on
/// every change.
/// </summary>
public class Inventory : MonoBehaviour
{
    public static event EventManager.ItemAction OnAddItem;
    public static event EventManager.ItemAction OnDropItem;
    public static event EventManager.ItemAction OnRemoveItem;

    public static Inventory Instance { get; private set; }

    [SerializeField]
    private CellHolder holder;
    [SerializeField]
    private Text weightText;
    [SerializeField]
    private LocalizedStringBundle weightString = new LocalizedStringBundle();

    public float Weight { get; private set; }

    public bool isActive
    {
        get { return GetComponent<CanvasGroup>().alpha == 1.0f; }
    }

    private void Awake()
    {
        Instance = this;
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
        EventManager.Instance.OnPickUpItem += AddItem;
        EventManager.Instance.OnUseItem += OnUseItem;
        EventManager.Instance.OnItemBacklight += holder.ChangeItemBacklight;
        EventManager.Instance.OnHighlightWeaponItemForAmmo += HighlightWeaponForAmmo;
        EventManager.Instance.OnSaveGame += Save;
        EventManager.Instance.OnLevelReloadEnd += Load;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnPickUpItem -= AddItem;
        EventManager.Instance.OnUseItem -= OnUseItem;
        EventManager.Instance.OnItemBacklight -= holder.ChangeItemBacklight;
        EventManager.Instance.OnHighlightWeaponItemForAmmo -= HighlightWeaponForAmmo;
        EventManager.Instance.OnSaveGame -= Save;
        EventManager.Instance.OnLevelReloadEnd -= Load;
    }

    private void Load()
    {
        // Existing icons are destroyed first, so a reload after OnLevelReloadEnd does not
        // duplicate them.
        holder.DestroyItems();
        foreach (BaseItem item in SQLite.Instance.GetItems(WearState.Inventory))
        {
            holder.CreateItem(item, true);
        }
        UpdateWeight();
    }

    private void Save()
    {
        // Null entries are skipped, and the list order becomes the save order that loading reads
        // back by Id.
        SQLite.Instance.SaveItems(WearState.Inventory, holder.icons.FindAll(x => x != null).ConvertAll(x => x.Item));
    }

    public void SetActive(bool enable)
    {
        CanvasGroup view = GetComponent<CanvasGroup>();
        view.alpha = enable ? 1 : 0;
        view.interactable = view.blocksRaycasts = enable;
    }

    /// <summary>
    /// Hands the carried and worn icons over (to the sell window); AddIcons takes them back.
    /// </summary>
    public List<IconItem> GetIcons()
    {
        List<IconItem> icons = holder.icons.FindAll(x => x != null);
        // Clear forgets the carried icons without destroying them, so until AddIcons returns them
        // the grid is empty and adds nothing to the weight.
        holder.Clear();
        icons.AddRange(Singleton<Equpment>.Instance.Icons);
        return icons;
    }

    public void AddIcons(List<IconItem> icons)
    {
        foreach (IconItem icon in icons)
        {
            // Worn icons go back to Equpment; others go to the grid, where a newly placed icon's
            // wearState becomes the grid's state.
            if (icon.Item.wearState == WearState.Player)
                Singleton<Equpment>.Instance.Return(icon);
            else
                holder.AddIcon(icon, icon.Item.Count);
        }
        UpdateWeight();
    }

    public void ChangeItemBacklight(IconItem icon, bool enable)
    {
        holder.ChangeItemBacklight(icon, enable);
    }

    private void HighlightWeaponForAmmo(BaseItem ammo, bool enable)
    {
        // A copy, so adding the worn icons leaves holder.icons unchanged.
        List<IconItem> icons = new List<IconItem>(holder.icons);
        icons.AddRange(Singleton<Equpment>.Instance.Icons);
        foreach (IconItem icon in icons)
        {
            WeaponItem weapon = icon != null ? icon.Item as WeaponItem : null;
            // Worn icons are tinted through the same holder method, which only changes the icon's
            // image colour.
            if (weapon != null && weapon.Ammo != null && weapon.Ammo.Equals(ammo))
                holder.ChangeItemBacklight(icon, enable);
        }
    }

    /// <summary>
    /// Picked up or unloaded: joins an equal stack.
    /// </summary>
    internal void AddItem(BaseItem item)
    {
        holder.CreateItem(item);
        if (OnAddItem != null)
            OnAddItem(item);
        UpdateWeight();
    }

    /// <summary>
    /// An icon coming back: taken from a bag (added) or taken off.
    /// </summary>
    internal void AddIcon(IconItem icon, bool added)
    {
        holder.AddIcon(icon, icon.Item.Count);
        // Taking something off passes added as false, so no OnAddItem fires for it.
        if (added && OnAddItem != null)
            OnAddItem(icon.Item);
        UpdateWeight();
    }

    /// <summary>
    /// An icon leaving: put in a bag (removed) or worn.
    /// </summary>
    internal void RemoveIcon(IconItem icon, bool removed)
    {
        holder.MoveIcon(icon, false);
        if (removed && OnRemoveItem != null)
            OnRemoveItem(icon.Item);
        UpdateWeight();
    }

    internal void Drop(IconItem icon)
    {
        holder.MoveIcon(icon, false);
        // Destroy is deferred to the end of the frame, so icon.Item is still readable for the
        // event.
        Destroy(icon.gameObject);
        if (OnDropItem != null)
            OnDropItem(icon.Item);
        UpdateWeight();
    }

    /// <summary>
    /// Each use takes one item away; a used-up icon destroys itself.
    /// </summary>
    private void OnUseItem(IconItem icon)
    {
        if (OnRemoveItem != null)
            OnRemoveItem(icon.Item);
        // Only an emptied icon leaves icons and cells here, and this method does not destroy it.
        if (icon.Item.Count == 0)
            holder.MoveIcon(icon, false);
        UpdateWeight();
    }

    internal void UpdateWeight()
    {
        // For 3.5 carried and 2 worn, Weight is 5.5, formatted through weightString before it is
        // sent on.
        Weight = holder.TotalWeight + Singleton<Equpment>.Instance.Weight;
        weightText.text = string.Format(weightString, Weight);
        EventManager.Instance.UpdatePlayerItemsWeight(Weight);
    }
}
