// Stand-in for the first-person controller kit's FPPlayerEventHandler (kit not available here).
using System;
using UnityEngine;

public class FPPlayerEventHandler : FPComponent
{
    public FPActivity Run;
    public FPActivity Climb;
    public FPActivity Reload;
    public FPActivity Zoom;
    public FPActivity Binoculars;
    public FPActivity Jump;
    public FPActivity Interact;
    public FPActivity Attack;
    public FPActivity Dead;
    public FPActivity<int> WearWeapon;
    public FPValue<Vector2> Rotation = new FPValue<Vector2>();
    public FPMessage Stop = new FPMessage();
    public Func<bool> IsSniper;
    public Action<float> HUDUpdateHpPercent;
    public Action<DamageInfo> HUDFlashDamage;

    private readonly FPActivity[] m_Activities;

    public FPPlayerEventHandler()
    {
        m_Activities = new FPActivity[]
        {
            Run = new FPActivity(this, "Run"),
            Climb = new FPActivity(this, "Climb"),
            Reload = new FPActivity(this, "Reload"),
            Zoom = new FPActivity(this, "Zoom"),
            Binoculars = new FPActivity(this, "Binoculars"),
            Jump = new FPActivity(this, "Jump"),
            Interact = new FPActivity(this, "Interact"),
            Attack = new FPActivity(this, "Attack"),
            Dead = new FPActivity(this, "Dead"),
            WearWeapon = new FPActivity<int>(this, "WearWeapon"),
        };
        Rotation.Set = SetRotation;
        Stop.Send = StopAll;
    }

    public float GetPlayerHpPercent()
    {
        return GetComponent<FPPlayerDamageHandler>().HpPercent;
    }

    internal void OnActivitySwitched(string activity, bool active)
    {
        SetState(activity, active, true);
        foreach (FPInput input in GetComponentsInChildren<FPInput>())
        {
            input.Refresh();
        }
    }

    private void SetRotation(Vector2 rotation)
    {
        foreach (FPCamera fpCamera in GetComponentsInChildren<FPCamera>())
        {
            fpCamera.SetRotation(rotation);
        }
    }

    private void StopAll()
    {
        foreach (FPActivity activity in m_Activities)
        {
            activity.Stop();
        }
        foreach (FPController controller in GetComponentsInChildren<FPController>())
        {
            controller.Stop();
        }
    }
}
