// Stand-in for the first-person controller kit's activity (kit not available here).
using System;

public class FPActivity
{
    public Func<bool> StartConditions;
    public Func<bool> StopConditions;
    public Action StartCallbacks;
    public Action StopCallbacks;
    public Action FailStartCallbacks;

    private readonly FPPlayerEventHandler m_Owner;
    private readonly string m_Name;

    internal FPActivity(FPPlayerEventHandler owner, string name)
    {
        m_Owner = owner;
        m_Name = name;
    }

    public bool Active { get; set; }

    public bool TryStart(bool startIfAllowed = true)
    {
        return TryStart(startIfAllowed, () => true, null);
    }

    public bool TryStop(bool stopIfAllowed = true)
    {
        if (!Active || !AllAgree(StopConditions, condition => ((Func<bool>)condition)()))
        {
            return false;
        }
        if (stopIfAllowed)
        {
            Stop();
        }
        return true;
    }

    public void Stop(float forcedActiveDuration = 0)
    {
        if (!Active)
        {
            return;
        }
        Switch(false);
        StopCallbacks?.Invoke();
    }

    public void PingPong(bool allowed = true)
    {
        if (Active)
        {
            TryStop(allowed);
        }
        else
        {
            TryStart(allowed);
        }
    }

    protected bool TryStart(bool startIfAllowed, Func<bool> moreConditions, Action moreCallbacks)
    {
        if (Active)
        {
            return false;
        }
        bool allowed = AllAgree(StartConditions, condition => ((Func<bool>)condition)());
        allowed &= moreConditions();
        if (!allowed)
        {
            FailStartCallbacks?.Invoke();
            return false;
        }
        if (startIfAllowed)
        {
            Switch(true);
            StartCallbacks?.Invoke();
            moreCallbacks?.Invoke();
        }
        return true;
    }

    protected static bool AllAgree(Delegate conditions, Func<Delegate, bool> ask)
    {
        bool agreed = true;
        if (conditions != null)
        {
            foreach (Delegate condition in conditions.GetInvocationList())
            {
                agreed &= ask(condition);
            }
        }
        return agreed;
    }

    private void Switch(bool active)
    {
        Active = active;
        m_Owner.OnActivitySwitched(m_Name, active);
    }
}
