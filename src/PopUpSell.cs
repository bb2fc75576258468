using System;

public class PopUpSell : BaseUIWindow
{
    public void Close()
    {
        throw new NotImplementedException();
    }
}
