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

    // The binoculars' view has no controls of its own for the layout editor to show or hide.
    public void StartEditButtons()
    {
    }

    public void StopEditButtons()
    {
    }
}
