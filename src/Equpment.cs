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

    /// <summary>
    /// Locked quick-select frames take no touches (while the HUD layout is edited).
    /// </summary>
    public void SetQuickSelectActive(EqupmentFrameQuickSelect.STATE state)
    {
        foreach (var frame in GetComponentsInChildren<EqupmentFrameQuickSelect>(true))
        {
            frame.enabled = state == EqupmentFrameQuickSelect.STATE.None;
        }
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
