using System;
using System.Collections;

[Serializable]
public class PlayerWeapon
{
    public enum UpdateType
    {
        Set,
        Next
    }

    private Player player;

    public int WeaponCount
    {
        get { throw new NotImplementedException(); }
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
        throw new NotImplementedException();
    }

    public IEnumerator Change(UpdateType type, int value)
    {
        throw new NotImplementedException();
    }

    public IEnumerator Hide()
    {
        throw new NotImplementedException();
    }

    public void Unhide()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// After a death (which stopped the player's coroutines) no hide or change is running any more.
    /// </summary>
    public void Retrive()
    {
        HideWeaponNow = ChangeWeaponNow = false;
    }

    public void CreateWeapon(IconItem icon)
    {
        throw new NotImplementedException();
    }

    public void EquipWeapon(IconItem icon)
    {
        throw new NotImplementedException();
    }

    public void RemoveWeapon(IconItem icon)
    {
        throw new NotImplementedException();
    }

    public void DropWeapon(IconItem icon)
    {
        throw new NotImplementedException();
    }

    public void CreateWeaponIndex()
    {
        throw new NotImplementedException();
    }

    public void FireWeapon(bool enable)
    {
        throw new NotImplementedException();
    }

    public void Reload()
    {
        throw new NotImplementedException();
    }

    public void Zoom(bool enable)
    {
        throw new NotImplementedException();
    }

    public void Move(float speed)
    {
        throw new NotImplementedException();
    }
}
