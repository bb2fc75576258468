using System;
using System.Collections;

public class ItemHolderSaveHandler
{
    public IEnumerator Save()
    {
        throw new NotImplementedException();
    }
}
