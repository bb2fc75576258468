using System;
using System.Collections.Generic;

public class SQLite
{
    private static readonly SQLite instance = new SQLite();
    public static SQLite Instance
    {
        get { return instance; }
    }

    public void UpdateSave()
    {
        throw new NotImplementedException();
    }

    public void ClearSavedData(string connectionString)
    {
        throw new NotImplementedException();
    }

    public List<BaseItem> GetAllItems()
    {
        throw new NotImplementedException();
    }
}
