using System;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public static event EventManager.ItemAction OnAddItem;
    public static event EventManager.ItemAction OnDropItem;
    public static event EventManager.ItemAction OnRemoveItem;

    public static Inventory Instance { get; private set; }

    public float Weight
    {
        get { throw new NotImplementedException(); }
    }

    public bool isActive
    {
        get { throw new NotImplementedException(); }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void SetActive(bool enable)
    {
        throw new NotImplementedException();
    }

    public List<IconItem> GetIcons()
    {
        throw new NotImplementedException();
    }

    public void AddIcons(List<IconItem> icons)
    {
        throw new NotImplementedException();
    }

    public void ChangeItemBacklight(IconItem icon, bool enable)
    {
        throw new NotImplementedException();
    }
}
