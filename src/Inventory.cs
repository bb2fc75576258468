using System;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public static event EventManager.ItemAction OnAddItem;
    public static event EventManager.ItemAction OnDropItem;
    public static event EventManager.ItemAction OnRemoveItem;

    public static Inventory Instance { get; private set; }

    public float Weight { get; private set; }

    public bool isActive
    {
        get { return GetComponent<CanvasGroup>().alpha == 1.0f; }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void SetActive(bool enable)
    {
        CanvasGroup view = GetComponent<CanvasGroup>();
        view.alpha = enable ? 1 : 0;
        view.interactable = view.blocksRaycasts = enable;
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
