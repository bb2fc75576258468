// Stand-in for the first-person controller kit's message event (kit not available here).
using System;

public class FPMessage
{
    public Action Send;
}
