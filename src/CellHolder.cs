using System;
using System.Collections.Generic;
using UnityEngine;

public class CellHolder : MonoBehaviour
{
    public List<IconItem> icons = new List<IconItem>();

    public Action OnUpdateWeight;

    public float TotalWeight
    {
        get { throw new NotImplementedException(); }
    }

    public IconItem CreateItem(BaseItem item, bool b = false)
    {
        throw new NotImplementedException();
    }

    public void AddIcon(IconItem icon, int count)
    {
        throw new NotImplementedException();
    }

    public void MoveIcon(IconItem icon, bool b)
    {
        throw new NotImplementedException();
    }

    public void SetItemPosition(IconItem icon)
    {
        throw new NotImplementedException();
    }

    public void RecalculateWeight()
    {
        throw new NotImplementedException();
    }

    public void Clear()
    {
        throw new NotImplementedException();
    }

    public void DestroyItems()
    {
        throw new NotImplementedException();
    }

    public void ChangeItemBacklight(BaseItem item, bool enable)
    {
        throw new NotImplementedException();
    }

    public void ChangeItemBacklight(IconItem icon, bool enable)
    {
        throw new NotImplementedException();
    }
}
