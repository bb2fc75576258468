/*
 * Open copies the box's items into the bag as separate icons, empties the box, shows both the bag
 * and the inventory and calls FreezeInput(true). Take and Put move icons between the two grids.
 * Closing through SetActive(false) returns every remaining item to the box and destroys the bag's
 * icons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an opened box's items beside the inventory. Closing gives the box what is left in the bag.
/// </summary>
public class DropBag : Singleton<DropBag>
{
    public event EventManager.ItemAction OnGetItem;

    [SerializeField]
    private CellHolder holder;
    [SerializeField]
    private Image photo;
    [SerializeField]
    private Text boxName;

    private Box box;

    public bool isActive
    {
        get { return GetComponent<CanvasGroup>().alpha == 1.0f; }
    }

    public void SetActive(bool enable)
    {
        CanvasGroup view = GetComponent<CanvasGroup>();
        view.alpha = enable ? 1 : 0;
        view.interactable = view.blocksRaycasts = enable;
        if (!enable && box != null)
        {
            foreach (IconItem icon in holder.icons)
            {
                if (icon != null)
                    box.AddItem(icon.Item);
            }
            holder.DestroyItems();
            Box closed = box;
            // The field is cleared before Close, so any later SetActive(false) finds no box and
            // returns nothing twice.
            box = null;
            closed.Close();
        }
    }

    public void Open(Box box)
    {
        this.box = box;
        photo.sprite = box.GetPhoto;
        boxName.text = box.GetName;
        foreach (BaseItem item in box.Items)
        {
            holder.CreateItem(item, true);
        }
        box.Clear();
        // GetBox reads the field at call time, so it yields null once the bag is closed.
        EventManager.Instance.GetBox = () => this.box;
        SetActive(true);
        Inventory.Instance.SetActive(true);
        EventManager.Instance.FreezeInput(true);
    }

    public void ChangeItemBacklight(IconItem icon, bool enable)
    {
        holder.ChangeItemBacklight(icon, enable);
    }

    internal void Take(IconItem icon)
    {
        // The icon leaves the bag's list before the inventory places it.
        holder.MoveIcon(icon, false);
        Inventory.Instance.AddIcon(icon, true);
        if (OnGetItem != null)
            OnGetItem(icon.Item);
    }

    internal void Put(IconItem icon)
    {
        Inventory.Instance.RemoveIcon(icon, true);
        holder.AddIcon(icon, icon.Item.Count);
    }
}
