using System;

public class DropBag : Singleton<DropBag>
{
    public event EventManager.ItemAction OnGetItem;

    public bool isActive
    {
        get { throw new NotImplementedException(); }
    }

    public void SetActive(bool enable)
    {
        throw new NotImplementedException();
    }

    public void Open(Box box)
    {
        throw new NotImplementedException();
    }

    public void ChangeItemBacklight(IconItem icon, bool enable)
    {
        throw new NotImplementedException();
    }
}
