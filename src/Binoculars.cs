using System;

public class Binoculars : BaseUIWindow
{
    public void Open()
    {
        throw new NotImplementedException();
    }

    public void Close()
    {
        throw new NotImplementedException();
    }

    public void StartEditButtons()
    {
        throw new NotImplementedException();
    }

    public void StopEditButtons()
    {
        throw new NotImplementedException();
    }
}
