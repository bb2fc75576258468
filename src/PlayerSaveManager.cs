using System;

public static class PlayerSaveManager
{
    public static void AddSave(string key, object value)
    {
        throw new NotImplementedException();
    }

    public static bool HasKey(string key)
    {
        throw new NotImplementedException();
    }

    public static T LoadSave<T>(string key)
    {
        throw new NotImplementedException();
    }

    public static void WriteSave()
    {
        throw new NotImplementedException();
    }

    public static bool HasSettings(string key)
    {
        throw new NotImplementedException();
    }

    public static T GetSettings<T>(string key)
    {
        throw new NotImplementedException();
    }

    public static void UpdateSettings(string key, object value)
    {
        throw new NotImplementedException();
    }
}
