/*
 * Checks that PlayerSaveManager writes saves and settings into the data folder set by
 * Engine.SetPaths and reads them back. Reopen moves to a new empty folder, where no key may be
 * found, and then back again, so later reads come from disk rather than memory. Saves are kept
 * under the folder's autosave directory, and settings survive that directory being deleted.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerSaveManagerTests
{
    /// <summary>
    /// The properties have private setters, yet their values must come back unchanged after the
    /// round trip.
    /// </summary>
    [Serializable]
    private class Save
    {
        public Save(float charge, bool state) { Charge = charge; State = state; }
        public float Charge { get; private set; }
        public bool State { get; private set; }
    }

    // Another data folder and back: the store is read again from disk.
    static void Reopen(string dir)
    {
        Engine.SetPaths(Game.NewFolder(), "", "");
        Assert.False(PlayerSaveManager.HasKey("hp") || PlayerSaveManager.HasSettings("sensivity"));
        Engine.SetPaths(dir, "", "");
    }

    [Fact]
    public void SaveComesBackFromDisk()
    {
        Engine.Reset();
        var dir = Game.NewFolder();
        Engine.SetPaths(dir, "", "");
        // A custom class, a SpawnPoint and a plain float go under separate keys, and a single
        // WriteSave stores them all.
        PlayerSaveManager.AddSave("flashLight", new Save(42f, true));
        PlayerSaveManager.AddSave("playerLocation", new SpawnPoint("Level1", new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0)));
        PlayerSaveManager.AddSave("hp", 55f);
        PlayerSaveManager.WriteSave();
        Reopen(dir);
        var save = PlayerSaveManager.LoadSave<Save>("flashLight");
        Assert.Equal(42f, save.Charge);
        Assert.True(save.State);
        var point = PlayerSaveManager.LoadSave<SpawnPoint>("playerLocation");
        Assert.Equal("Level1", point.sceneName);
        Assert.Equal(new Vector3(1, 2, 3), point.playerPosition);
        Assert.Equal(55f, PlayerSaveManager.LoadSave<float>("hp"));
        Assert.False(PlayerSaveManager.HasKey("energy"));
        // A key never stored gives HasKey false and reads as null for a class type.
        Assert.Null(PlayerSaveManager.LoadSave<Save>("energy"));
    }

    [Fact]
    public void SettingsOutliveTheSave()
    {
        Engine.Reset();
        var dir = Game.NewFolder();
        Engine.SetPaths(dir, "", "");
        PlayerSaveManager.AddSave("hp", 10f);
        PlayerSaveManager.WriteSave();
        // The settings are updated after WriteSave and survive the deletion of autosave, so they
        // are stored apart from the save.
        PlayerSaveManager.UpdateSettings("sensivity", new Vector2(2, 3));
        Directory.Delete(Path.Combine(dir, "autosave"), true);
        Reopen(dir);
        Assert.False(PlayerSaveManager.HasKey("hp"));
        Assert.True(PlayerSaveManager.HasSettings("sensivity"));
        Assert.Equal(new Vector2(2, 3), PlayerSaveManager.GetSettings<Vector2>("sensivity"));
        Assert.False(PlayerSaveManager.HasSettings("zoomsensivity"));
    }
}
