using System;
using System.Collections.Generic;
using UnityEngine;

public class Equpment : Singleton<Equpment>
{
    public event EventManager.IconAction OnCreateItem;
    public event EventManager.IconAction OnWearItem;
    public event EventManager.IconAction OnTakeOffItem;
    public event EventManager.IconAction OnDropItem;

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

    public void SetQuickSelectActive(EqupmentFrameQuickSelect.STATE state)
    {
        throw new NotImplementedException();
    }

    public void UpdateArmor(int armor)
    {
        throw new NotImplementedException();
    }

    public void UpdateArmorFeatureView(List<ArmorFeature> features)
    {
        throw new NotImplementedException();
    }
}
