using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps items saved under the object's SaveKey (a box, a workbench, a trader's stock); they are
/// loaded once the item database is ready.
/// </summary>
public class ItemHolder : MonoBehaviour
{
    protected List<BaseItem> m_holder = new List<BaseItem>();

    public string SaveKey
    {
        get { return GetComponent<SaveKey>().Key; }
    }

    public List<BaseItem> Items
    {
        get { return m_holder; }
    }

    protected virtual IEnumerator Start()
    {
        while (!ItemDatabase.Instance.Ready)
        {
            yield return null;
        }

        m_holder.AddRange(SQLite.Instance.GetHolderItems(SaveKey));
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public void AddItem(BaseItem item)
    {
        m_holder.Add(item);
    }
}
