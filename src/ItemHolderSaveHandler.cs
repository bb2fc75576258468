using System.Collections;
using UnityEngine;

/// <summary>
/// Writes the items of every holder in the open scene (boxes, workbenches, traders).
/// </summary>
public class ItemHolderSaveHandler
{
    public IEnumerator Save()
    {
        foreach (ItemHolder holder in Object.FindObjectsOfType<ItemHolder>())
        {
            SQLite.Instance.SaveHolderItems(holder.SaveKey, holder.Items);
        }
        yield break;
    }
}
