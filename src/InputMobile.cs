using System;

public static class InputMobile
{
    public static void Register(UIControl control)
    {
        throw new NotImplementedException();
    }

    public static void Unregister(UIControl control)
    {
        throw new NotImplementedException();
    }
}
