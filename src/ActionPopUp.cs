using System;

public class ActionPopUp : BaseUIWindow
{
    public void ShowActions(IconItem icon)
    {
        throw new NotImplementedException();
    }

    public void ShowEqupmentFrameActions(IconItem icon)
    {
        throw new NotImplementedException();
    }

    public void OnCloseButtonClick()
    {
        throw new NotImplementedException();
    }
}
