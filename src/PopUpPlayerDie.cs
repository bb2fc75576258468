using System;

public class PopUpPlayerDie : BaseUIWindow
{
    public void Open()
    {
        throw new NotImplementedException();
    }
}
