using System;

public abstract class SemiAutomaticWeapon : Weapon
{
    protected virtual void OnEnterFireState()
    {
        throw new NotImplementedException();
    }

    protected virtual void OnExitFireState()
    {
        throw new NotImplementedException();
    }

    public override void Reload()
    {
        throw new NotImplementedException();
    }

    public override void UseSilencer(bool enable)
    {
        throw new NotImplementedException();
    }
}
