using System;
using UnityEngine;

public class DropBag : Singleton<DropBag>
{
    public event EventManager.ItemAction OnGetItem;

    public bool isActive
    {
        get { return GetComponent<CanvasGroup>().alpha == 1.0f; }
    }

    public void SetActive(bool enable)
    {
        CanvasGroup view = GetComponent<CanvasGroup>();
        view.alpha = enable ? 1 : 0;
        view.interactable = view.blocksRaycasts = enable;
    }

    public void Open(Box box)
    {
        throw new NotImplementedException();
    }

    public void ChangeItemBacklight(IconItem icon, bool enable)
    {
        throw new NotImplementedException();
    }
}
