using System;
using System.Collections;

public class PickUpManager
{
    static readonly PickUpManager instance = new PickUpManager();
    public static PickUpManager Instance
    {
        get { return instance; }
    }

    public IEnumerator SavePickUpItems(string sceneName)
    {
        throw new NotImplementedException();
    }

    public IEnumerator CreatePickUpItems(string sceneName)
    {
        throw new NotImplementedException();
    }

    public IEnumerator RemovePickUpItems(string sceneName)
    {
        throw new NotImplementedException();
    }

    public PickUpItem GetPickUp(BaseItem item)
    {
        throw new NotImplementedException();
    }
}
