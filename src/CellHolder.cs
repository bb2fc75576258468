/*
 * Lays out item icons on a grid that is columns cells wide and grows downward one row at a time.
 * CreateItem and AddIcon either merge a stackable item into an equal listed stack or place the
 * icon with the first-fit scan in SetItemPosition, and then call RecalculateWeight. The icons list
 * and the cells rows must agree: MoveIcon frees cells and may drop the list entry, and Clear
 * forgets both without destroying any object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of cells that icons fill by their item's IconSize; the items placed here take its
/// WearState.
/// </summary>
public class CellHolder : MonoBehaviour
{
    [SerializeField]
    private WearState state;
    [SerializeField]
    private int columns = 8;
    [SerializeField]
    private float cellSize = 64;
    [SerializeField]
    private Color backlight = Color.yellow;

    public List<IconItem> icons = new List<IconItem>();

    public Action OnUpdateWeight;

    /// <summary>
    /// One array per grid row, each columns long; a slot holds the icon covering it or null. Rows
    /// are added only by SetItemPosition and removed only by Clear.
    /// </summary>
    private readonly List<IconItem[]> cells = new List<IconItem[]>();

    public float TotalWeight
    {
        get
        {
            float weight = 0;
            foreach (IconItem icon in icons)
            {
                if (icon != null)
                    weight += icon.Item.TotalWeight;
            }
            return weight;
        }
    }

    /// <summary>
    /// A stack joins an equal stack already here unless separate is set.
    /// </summary>
    public IconItem CreateItem(BaseItem item, bool separate = false)
    {
        // Inventory.Load and DropBag.Open pass separate, so each loaded stack keeps its own icon.
        IconItem icon = separate ? null : Stack(item, null);
        if (icon != null)
        {
            icon.Item.Count += item.Count;
        }
        else
        {
            icon = ObjectManager.Instance.GetObject(item.IconPath).GetComponent<IconItem>();
            icon.Initialize(item);
            SetItemPosition(icon);
        }
        RecalculateWeight();
        return icon;
    }

    public void AddIcon(IconItem icon, int count)
    {
        // Passing the icon as except keeps it from matching its own entry while it is still
        // listed.
        IconItem stack = Stack(icon.Item, icon);
        if (stack != null)
        {
            stack.Item.Count += count;
            Destroy(icon.gameObject);
        }
        else
        {
            SetItemPosition(icon);
        }
        RecalculateWeight();
    }

    private IconItem Stack(BaseItem item, IconItem except)
    {
        if (!(item is StackableItem))
            return null;
        return icons.Find(x => x != null && x != except && x.Item.Equals(item));
    }

    /// <summary>
    /// Frees the icon's cells; with keep set it stays in icons.
    /// </summary>
    public void MoveIcon(IconItem icon, bool keep)
    {
        foreach (IconItem[] row in cells)
        {
            for (int i = 0; i < row.Length; i++)
            {
                if (row[i] == icon)
                    row[i] = null;
            }
        }
        if (!keep)
            icons.Remove(icon);
    }

    /// <summary>
    /// Puts the icon in the first free place, row by row; rows are added as needed.
    /// </summary>
    public void SetItemPosition(IconItem icon)
    {
        MoveIcon(icon, true);
        // Width is clamped to 1..columns and height kept at least 1, so an IconSize of (10, 0)
        // with 8 columns takes 8 by 1 cells.
        int width = Mathf.Clamp(icon.Item.IconSize.column, 1, columns);
        int height = Mathf.Max(icon.Item.IconSize.row, 1);
        // The row loop has no bound because rows at or past cells.Count always count as free, so
        // it ends at the latest on the first missing row.
        for (int row = 0; ; row++)
        {
            for (int column = 0; column + width <= columns; column++)
            {
                if (!Free(column, row, width, height))
                    continue;

                for (int r = row; r < row + height; r++)
                {
                    // Rows are filled in order, so a missing row is always exactly the next one;
                    // with 2 rows, a height-2 icon placed at row 1 adds row 2.
                    if (r == cells.Count)
                        cells.Add(new IconItem[columns]);
                    for (int c = column; c < column + width; c++)
                        cells[r][c] = icon;
                }
                icon.position = new ItemSize(column, row);
                icon.transform.SetParent(transform, false);
                ((RectTransform)icon.transform).anchoredPosition = new Vector2(column, -row) * cellSize;
                icon.Item.wearState = state;
                if (!icons.Contains(icon))
                    icons.Add(icon);
                return;
            }
        }
    }

    private bool Free(int column, int row, int width, int height)
    {
        // Rows not yet created count as free, which is what lets a placement spill past the last
        // row.
        for (int r = row; r < row + height && r < cells.Count; r++)
        {
            for (int c = column; c < column + width; c++)
            {
                if (cells[r][c] != null)
                    return false;
            }
        }
        return true;
    }

    public void RecalculateWeight()
    {
        if (OnUpdateWeight != null)
            OnUpdateWeight();
    }

    public void Clear()
    {
        icons.Clear();
        cells.Clear();
    }

    public void DestroyItems()
    {
        foreach (IconItem icon in icons)
        {
            if (icon != null)
                Destroy(icon.gameObject);
        }
        Clear();
    }

    /// <summary>
    /// Lights every icon of the item, or of an equal stack (a weapon's ammo lights the rounds).
    /// </summary>
    public void ChangeItemBacklight(BaseItem item, bool enable)
    {
        foreach (IconItem icon in icons)
        {
            if (icon != null && icon.Item.Equals(item))
                ChangeItemBacklight(icon, enable);
        }
    }

    public void ChangeItemBacklight(IconItem icon, bool enable)
    {
        icon.Image.color = enable ? backlight : Color.white;
    }
}
