// Stand-in for the first-person controller kit's activity with an argument (kit not available here).
using System;

public class FPActivity<V> : FPActivity
{
    public new Func<V, bool> StartConditions;
    public new Action<V> StartCallbacks;

    internal FPActivity(FPPlayerEventHandler owner, string name) : base(owner, name)
    {
    }

    public bool TryStart(V argument, bool startIfAllowed = true)
    {
        return TryStart(startIfAllowed,
            () => AllAgree(StartConditions, condition => ((Func<V, bool>)condition)(argument)),
            () => StartCallbacks?.Invoke(argument));
    }

    public bool TryStop(V argument, bool stopIfAllowed = true)
    {
        return base.TryStop(stopIfAllowed);
    }
}
