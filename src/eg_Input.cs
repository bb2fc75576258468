using System;

public static class eg_Input
{
    public static bool GetButtonDown(string button)
    {
        throw new NotImplementedException();
    }

    public static bool GetButtonUp(string button)
    {
        throw new NotImplementedException();
    }
}
