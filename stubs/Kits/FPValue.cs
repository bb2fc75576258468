// Stand-in for the first-person controller kit's value event (kit not available here).
using System;

public class FPValue<V>
{
    public Action<V> Set;
}
