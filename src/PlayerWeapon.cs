using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The weapons the player wears: their models under the camera, of which only the used one is active
/// (the others wait in the hide state), switching, hiding and what the HUD shows of them.
/// </summary>
[Serializable]
public class PlayerWeapon
{
    public enum UpdateType
    {
        Set,
        Next
    }

    private Player player;
    private List<Weapon> weapons = new List<Weapon>();
    private Dictionary<Weapon, Sprite> skins = new Dictionary<Weapon, Sprite>();

    public int WeaponCount
    {
        get { return weapons.Count; }
    }

    public Weapon UsedWeapon { get; private set; }

    public bool HideWeaponNow { get; private set; }

    public bool ChangeWeaponNow { get; private set; }

    public void Init(Player player)
    {
        this.player = player;
    }

    public bool CanSetWeapon(int cellIndex)
    {
        return !ChangeWeaponNow && !HideWeaponNow && cellIndex >= 0 && cellIndex < weapons.Count && weapons[cellIndex] != UsedWeapon;
    }

    /// <summary>
    /// Set: the weapon of that index; Next: the one value places further, round the list. The used
    /// weapon is put away first unless it is hidden already.
    /// </summary>
    public IEnumerator Change(UpdateType type, int value)
    {
        if (UsedWeapon == null)
            yield break;
        int index = type == UpdateType.Set ? value : ((weapons.IndexOf(UsedWeapon) + value) % weapons.Count + weapons.Count) % weapons.Count;
        if (weapons[index] == UsedWeapon)
            yield break;

        ChangeWeaponNow = true;
        Singleton<UIManager>.Instance.HideAmmoCount();
        if (!UsedWeapon.InHideState)
        {
            UsedWeapon.InHideState = true;
            yield return UsedWeapon.PutAway();
        }
        Use(weapons[index]);
        ChangeWeaponNow = false;
    }

    public IEnumerator Hide()
    {
        HideWeaponNow = true;
        UsedWeapon.InHideState = true;
        Singleton<UIManager>.Instance.OnHideWeapon(true);
        yield return UsedWeapon.PutAway();
        HideWeaponNow = false;
    }

    public void Unhide()
    {
        UsedWeapon.InHideState = false;
        UsedWeapon.Retrive();
    }

    /// <summary>
    /// Takes the weapon out again, as after a death, which may have stopped a change or a hide halfway.
    /// </summary>
    public void Retrive()
    {
        ChangeWeaponNow = HideWeaponNow = false;
        if (UsedWeapon != null)
        {
            Unhide();
        }
    }

    /// <summary>
    /// A weapon worn when the equipment is loaded; it is taken in hand when none is.
    /// </summary>
    public void CreateWeapon(IconItem icon)
    {
        var item = (WeaponItem)icon.Item;
        var weapon = ObjectManager.Instance.GetObject(item.ModelPath).GetComponent<Weapon>();
        weapon.transform.SetParent(player.FPCamera.transform, false);
        weapon.Initialize(item, player.FPPlayer, player.FPCamera);
        weapon.InHideState = true;
        weapon.gameObject.SetActive(false);
        weapons.Add(weapon);
        CreateWeaponIndex();
        skins[weapon] = icon.Image.sprite;
        if (UsedWeapon == null)
        {
            Use(weapon);
        }
    }

    public void EquipWeapon(IconItem icon)
    {
        CreateWeapon(icon);
        Find(icon).OnEquip();
    }

    public void RemoveWeapon(IconItem icon)
    {
        var weapon = Find(icon);
        weapon.OnRemove();
        Delete(weapon);
    }

    public void DropWeapon(IconItem icon)
    {
        Delete(Find(icon));
    }

    /// <summary>
    /// Orders the weapons by the equipment slots of their items, the order the cell indexes of
    /// CanSetWeapon and Change count in.
    /// </summary>
    public void CreateWeaponIndex()
    {
        weapons = weapons.OrderBy(w => w.WeaponItem.currentSlot).ToList();
    }

    public void FireWeapon(bool enable)
    {
        UsedWeapon.Fire(enable);
    }

    public void Reload()
    {
        UsedWeapon.Reload();
    }

    public void Zoom(bool enable)
    {
        UsedWeapon.Zoom(enable);
    }

    public void Move(float speed)
    {
        UsedWeapon.Move(speed);
    }

    private Weapon Find(IconItem icon)
    {
        return weapons.Find(w => w.WeaponItem == icon.Item);
    }

    private void Use(Weapon weapon)
    {
        if (UsedWeapon != null)
        {
            UsedWeapon.gameObject.SetActive(false);
        }
        UsedWeapon = weapon;
        weapon.gameObject.SetActive(true);
        Unhide();
        Singleton<UIManager>.Instance.UpdateWeaponSkin(skins[weapon]);
    }

    /// <summary>
    /// The used weapon gives way to the first one left, or the HUD shows none.
    /// </summary>
    private void Delete(Weapon weapon)
    {
        weapons.Remove(weapon);
        skins.Remove(weapon);
        weapon.WeaponItem.OnUnload = null;
        UnityEngine.Object.Destroy(weapon.gameObject);
        if (weapon != UsedWeapon)
            return;
        UsedWeapon = null;
        if (weapons.Count > 0)
        {
            Use(weapons[0]);
        }
        else
        {
            Singleton<UIManager>.Instance.HideWeaponSkin();
            EventManager.Instance.UpdateCrosshair(null);
        }
    }
}
