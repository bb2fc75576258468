using System;

public class OptionsWindow : BaseUIWindow
{
    public void Enable()
    {
        throw new NotImplementedException();
    }

    public void Disable()
    {
        throw new NotImplementedException();
    }
}
