using System;

/// <summary>
/// The rounds loaded in a weapon (its WeaponItem's ammo) and the player's rounds of the same calibre
/// in the inventory, which reloads take from.
/// </summary>
public class AmmoHolder
{
    public Action<int, int, int> OnUpdateAmmo;

    public AmmoHolder(WeaponItem weapon)
    {
        Weapon = weapon;
        PlayerAmmo = None();
    }

    public int Ammo
    {
        get { return Weapon.Ammo.Count; }
        set
        {
            Weapon.Ammo.Count = value;
            UpdateView(0);
        }
    }

    public bool Full
    {
        get { return Ammo >= Weapon.AmmoCount; }
    }

    public WeaponItem Weapon { get; private set; }

    /// <summary>
    /// The inventory's (largest) stack of this calibre, or an empty one when the inventory has none.
    /// Read from the inventory's icons, as GetIcons hands them over.
    /// </summary>
    public AmmoItem PlayerAmmo { get; private set; }

    public void UpdatePlayerAmmo()
    {
        PlayerAmmo = None();
        foreach (var icon in Inventory.Instance.GetComponentsInChildren<IconItem>(true))
        {
            var ammo = icon.Item as AmmoItem;
            if (ammo != null && ammo.Caliber == Weapon.Caliber && ammo.Count >= PlayerAmmo.Count)
            {
                PlayerAmmo = ammo;
            }
        }
        UpdateView(0);
    }

    public void UpdatePlayerAmmo(BaseItem item)
    {
        var ammo = item as AmmoItem;
        if (ammo != null && ammo.Caliber == Weapon.Caliber)
        {
            UpdatePlayerAmmo();
        }
    }

    public void ReloadAllAmmo()
    {
        Load(Math.Min(Weapon.AmmoCount - Ammo, PlayerAmmo.Count));
    }

    public void ReloadOneAmmo()
    {
        Load(1);
    }

    public void ReloadTwoAmmo()
    {
        Load(2);
    }

    /// <summary>
    /// After an unload: the weapon is empty and its rounds are on their way to the inventory.
    /// </summary>
    public void UpdateAmmoCountView(AmmoItem ammo)
    {
        UpdateView(ammo.Count);
    }

    private void Load(int count)
    {
        PlayerAmmo.Count -= count;
        Ammo += count;
    }

    private void UpdateView(int coming)
    {
        if (OnUpdateAmmo != null)
        {
            OnUpdateAmmo(Ammo, Weapon.AmmoCount, PlayerAmmo.Count + coming);
        }
    }

    private AmmoItem None()
    {
        var none = (AmmoItem)Weapon.Ammo.Copy(0);
        none.OnUpdateCount = null;
        return none;
    }
}
