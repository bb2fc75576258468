using System;
using System.Collections.Generic;

public class Equpment : Singleton<Equpment>
{
    public event EventManager.IconAction OnCreateItem;
    public event EventManager.IconAction OnWearItem;
    public event EventManager.IconAction OnTakeOffItem;
    public event EventManager.IconAction OnDropItem;

    public bool isActive
    {
        get { throw new NotImplementedException(); }
    }

    public void SetActive(bool enable)
    {
        throw new NotImplementedException();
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
