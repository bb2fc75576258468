/*
 * Keeps one combined delegate per name in a static dictionary, separate for each R; nothing here
 * invokes them.
 */
using System.Collections.Generic;

/// <summary>
/// Callbacks that return a value, registered by name.
/// </summary>
public static class GlobalEventReturn<R>
{
    private static readonly Dictionary<string, eg_GlobalCallbackReturn<R>> events = new Dictionary<string, eg_GlobalCallbackReturn<R>>();

    public static void Register(string name, eg_GlobalCallbackReturn<R> callback)
    {
        eg_GlobalCallbackReturn<R> current;
        events.TryGetValue(name, out current);
        // A missing name leaves current null, and null plus the callback is just the callback.
        events[name] = current + callback;
    }

    public static void Unregister(string name, eg_GlobalCallbackReturn<R> callback)
    {
        eg_GlobalCallbackReturn<R> current;
        if (events.TryGetValue(name, out current))
        {
            current -= callback;
            // Removing the last callback drops the key, so no null entry stays behind.
            if (current == null)
                events.Remove(name);
            else
                events[name] = current;
        }
    }
}
