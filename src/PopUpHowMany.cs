using System;

public class PopUpHowMany : BaseUIWindow
{
    /// <summary>
    /// What is done with the chosen count, e.g. UIManager.MoveForBuy.
    /// </summary>
    public delegate void Response(IconItem item, int count);

    public void Open(Response action, IconItem item, int count, Action clickCallback)
    {
        throw new NotImplementedException();
    }

    public void Close()
    {
        throw new NotImplementedException();
    }
}
