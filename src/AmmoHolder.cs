using System;

public class AmmoHolder
{
    public Action<int, int, int> OnUpdateAmmo;

    public AmmoHolder(WeaponItem weapon)
    {
        Weapon = weapon;
    }

    public int Ammo
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public bool Full
    {
        get { throw new NotImplementedException(); }
    }

    public WeaponItem Weapon { get; private set; }

    public AmmoItem PlayerAmmo { get; private set; }

    public void UpdatePlayerAmmo()
    {
        throw new NotImplementedException();
    }

    public void UpdatePlayerAmmo(BaseItem item)
    {
        throw new NotImplementedException();
    }

    public void ReloadAllAmmo()
    {
        throw new NotImplementedException();
    }

    public void ReloadOneAmmo()
    {
        throw new NotImplementedException();
    }

    public void ReloadTwoAmmo()
    {
        throw new NotImplementedException();
    }

    public void UpdateAmmoCountView(AmmoItem ammo)
    {
        throw new NotImplementedException();
    }
}
