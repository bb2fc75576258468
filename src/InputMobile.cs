/*
 * A static list of UIControl instances; a button reads down or up when any listed, non-null
 * control with that Button name reports Down or Up. Registering twice lists a control twice, and
 * Unregister removes one entry.
 */
using System.Collections.Generic;

/// <summary>
/// The touch controls whose buttons eg_Input reads.
/// </summary>
public static class InputMobile
{
    private static readonly List<UIControl> controls = new List<UIControl>();

    public static void Register(UIControl control)
    {
        controls.Add(control);
    }

    public static void Unregister(UIControl control)
    {
        controls.Remove(control);
    }

    public static bool GetButtonDown(string button)
    {
        return controls.Exists(x => x != null && x.Button == button && x.Down);
    }

    public static bool GetButtonUp(string button)
    {
        return controls.Exists(x => x != null && x.Button == button && x.Up);
    }
}
