/*
 * Keeps two key-to-object dictionaries, one for the game save and one for the settings, each
 * loaded through Load when the Save or Settings property is first read. Save changes stay in
 * memory until WriteSave writes the whole dictionary, creating its folder first, while
 * UpdateSettings writes the settings file on every change. Both readers give default(T) for a key
 * that is not there.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Key -> object store of the game save, kept in the autosave folder beside the item save so a new
/// game clears it. Settings live in their own file outside it and survive a new game.
/// </summary>
public static class PlayerSaveManager
{
    private const string saveFolder = "autosave";
    private const string saveName = "player.save";
    private const string settingsName = "settings.save";

    private static Dictionary<string, object> save;
    private static Dictionary<string, object> settings;
    private static string savePath;
    private static string settingsPath;

    private static string SaveDirectory
    {
        get { return Application.persistentDataPath + Path.AltDirectorySeparatorChar + saveFolder; }
    }

    private static string SavePath
    {
        get { return SaveDirectory + Path.AltDirectorySeparatorChar + saveName; }
    }

    private static string SettingsPath
    {
        get { return Application.persistentDataPath + Path.AltDirectorySeparatorChar + settingsName; }
    }

    private static Dictionary<string, object> Save
    {
        get { return Load(ref save, ref savePath, SavePath); }
    }

    private static Dictionary<string, object> Settings
    {
        get { return Load(ref settings, ref settingsPath, SettingsPath); }
    }

    /// <summary>
    /// Loaded on first use, and again when the data path has changed.
    /// </summary>
    private static Dictionary<string, object> Load(ref Dictionary<string, object> store, ref string loadedPath, string path)
    {
        // The stored path is compared with the current one, so the store is read from disk again
        // when the computed path differs, and entries not yet written are dropped then.
        if (store == null || loadedPath != path)
        {
            loadedPath = path;
            // When loading gives null, an empty store is used, so readers see no keys instead of a
            // null dictionary.
            store = DataPrefs.LoadWithUnityData<Dictionary<string, object>>(path) ?? new Dictionary<string, object>();
        }
        return store;
    }

    public static void AddSave(string key, object value)
    {
        Save[key] = value;
    }

    public static bool HasKey(string key)
    {
        return Save.ContainsKey(key);
    }

    public static T LoadSave<T>(string key)
    {
        object value;
        // A missing key gives default(T), e.g. 0 for int; a stored value of another type makes the
        // cast throw InvalidCastException.
        return Save.TryGetValue(key, out value) ? (T)value : default(T);
    }

    public static void WriteSave()
    {
        // The autosave folder may not exist yet, and the file cannot be written without it.
        Directory.CreateDirectory(SaveDirectory);
        DataPrefs.SaveWithUnityData(SavePath, Save);
    }

    public static bool HasSettings(string key)
    {
        return Settings.ContainsKey(key);
    }

    public static T GetSettings<T>(string key)
    {
        object value;
        return Settings.TryGetValue(key, out value) ? (T)value : default(T);
    }

    public static void UpdateSettings(string key, object value)
    {
        Settings[key] = value;
        Directory.CreateDirectory(Application.persistentDataPath);
        DataPrefs.SaveWithUnityData(SettingsPath, Settings);
    }
}
