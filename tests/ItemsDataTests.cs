/*
 * Builds a device around the shipped Data.db and the item prefabs, then checks the SQLite item
 * store: every item class written and read back column for column, holders kept by key, the
 * first-run copy and later updates of the shipped file against the autosave, and pick-ups kept per
 * scene. Device resets the engine and sets the paths Shipped and SavePath read, so it comes first
 * in each test. NewSave makes the save directly; Boot lets ItemDatabase make it over frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameHost;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

public class ItemsDataTests
{
    /// <summary>
    /// Holder keys of the box and the trader in Level1, as the tests below use them.
    /// </summary>
    const string BoxKey = "Scene Assets/Scenes/Level1.unity item 1";
    const string TraderKey = "Scene Assets/Scenes/Level1.unity item 2";

    /// <summary>
    /// Every item class, in the order GetAllItems first meets them; the first test checks that
    /// order exactly.
    /// </summary>
    static readonly string[] Classes = { "WeaponItem", "AmmoItem", "ArmorItem", "DrugItem", "EdibleItem", "FoodItem", "AquaItem", "AntiradinItem", "EnergyItem", "BatteryItem", "GarbageItem", "SpecialItem" };

    // A device with the package's Data.db and the item prefabs; persistent data in <dir>/data.
    static string Device()
    {
        Engine.Reset();
        string dir = Game.NewFolder();
        string app = Path.Combine(dir, "app");
        Engine.SetPaths(Path.Combine(dir, "data"), app, Path.Combine(app, "assets"));
        ItemsData.BuildDatabase(app);
        ItemsData.RegisterPrefabs();
        return dir;
    }

    static string Shipped { get { return Path.Combine(Application.dataPath, "assets", "Data.db"); } }
    /// <summary>
    /// The connection string without its URI=file: prefix is the save file's path on disk.
    /// </summary>
    static string SavePath { get { return ItemDatabase.Instance.ConnectionString.Substring("URI=file:".Length); } }

    // The persistent object's ItemDatabase, with a new game's save made as on the first run.
    static void NewSave()
    {
        var go = new GameObject("Application");
        go.AddComponent<ApplicationManager>().enabled = false;
        go.AddComponent<ItemDatabase>();
        // The save's folder does not exist yet on a new device, and File.Copy needs it.
        Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
        File.Copy(Shipped, SavePath);
        // Clearing the saved data turns the copied catalogue into a new game's save.
        SQLite.Instance.ClearSavedData(ItemDatabase.Instance.ConnectionString);
    }

    // The persistent object as the game level holds it; frames run until its ItemDatabase is ready.
    static void Boot()
    {
        var go = new GameObject("Application");
        go.AddComponent<ApplicationManager>().enabled = false;
        go.AddComponent<ItemDatabase>();
        // Three frames are enough for ItemDatabase to set up its save, which Ready confirms.
        Engine.Step(3);
        Assert.True(ItemDatabase.Instance.Ready);
    }

    // What a coroutine of the game does when it is yielded (these ones need no frames).
    static void Run(IEnumerator routine)
    {
        // Nested enumerators are run to their end in place; any other yielded value is skipped, so
        // no frame passes.
        while (routine.MoveNext())
            if (routine.Current is IEnumerator) Run((IEnumerator)routine.Current);
    }

    static void ChangeShipped(string sql)
    {
        // Edits the shipped file itself, so the next Boot sees a changed catalogue.
        using (var connection = new SqliteConnection("URI=file:" + Shipped))
        using (var command = new SqliteCommand(sql, connection))
        {
            connection.Open();
            command.ExecuteNonQuery();
        }
    }

    // What the item writes to its row (all but the new row's Id), and its loaded ammo's.
    static string Row(BaseItem item)
    {
        var weapon = item as WeaponItem;
        // The Id is left out because each insert gives a new one; a weapon adds its ammo's row
        // after its own.
        return item.GetType().Name + ": " + string.Join(", ", item.GetParameters().Where(p => p.ParameterName != "@Id").Select(p => p.ParameterName + "=" + p.Value))
            + (weapon != null ? " ammo " + Row(weapon.Ammo) : "");
    }

    static List<string> Columns(string table)
    {
        var columns = new List<string>();
        using (var connection = new SqliteConnection("URI=file:" + SavePath))
        using (var command = new SqliteCommand("PRAGMA table_info(" + table + ")", connection))
        {
            connection.Open();
            using (var reader = command.ExecuteReader())
                while (reader.Read()) columns.Add((string)reader["name"]);
        }
        return columns;
    }

    [Fact]
    public void EveryItemClassComesBackAsSaved()
    {
        Device();
        NewSave();
        var items = SQLite.Instance.GetAllItems();
        // Distinct keeps first-seen order, so the catalogue must hold every class and meet them in
        // the order of Classes.
        Assert.Equal(Classes, items.Select(i => i.GetType().Name).Distinct());
        foreach (var item in items)
        {
            // The parameter names in the item's Values text must be the columns of both its
            // catalogue table and its Saved table, in order.
            var values = Regex.Matches(item.Values, @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(values, Columns(item.GetType().Name));
            Assert.Equal(values, Columns("Saved" + item.GetType().Name));
            item.wearState = WearState.Inventory;
            item.Count = 7;
            // Only classes with a currentSlot field get it set; the null check skips the rest.
            item.GetType().GetField("currentSlot")?.SetValue(item, 2);
            var weapon = item as WeaponItem;
            if (weapon != null)
            {
                // A catalogue weapon comes with an empty stack of its own calibre, filled to 5
                // here so the save must carry it.
                Assert.Equal(weapon.Caliber, weapon.Ammo.Caliber);
                Assert.Equal(0, weapon.Ammo.Count);
                weapon.Ammo.Count = 5;
            }
        }
        // Drugs, food and water carry effect scripts that the ScriptExecutor runs.
        var executor = new GameObject("Scripts").AddComponent<ScriptExecutor>();
        foreach (var drug in items.OfType<DrugItem>())
            Assert.All(executor.CompileScript(drug.HealPower).commands, c => Assert.NotNull(typeof(ScriptExecutor).GetMethod(c.commandName)));
        Assert.Equal(3, ((ArmorItem)items.First(i => i is ArmorItem)).Features.Count);

        SQLite.Instance.SaveItems(WearState.Inventory, items);
        // The Player save gets only the first item, so the two states must be kept apart.
        SQLite.Instance.SaveItems(WearState.Player, items.Take(1));
        Assert.Equal(items.Select(Row), SQLite.Instance.GetItems(WearState.Inventory).Select(Row));
        Assert.Equal(Row(items[0]), Row(SQLite.Instance.GetItems(WearState.Player).Single()));

        // A new game keeps the catalogue and the world, not the player's items.
        SQLite.Instance.ClearSavedData(ItemDatabase.Instance.ConnectionString);
        Assert.Empty(SQLite.Instance.GetItems(WearState.Inventory));
        Assert.Empty(SQLite.Instance.GetItems(WearState.Player));
        // The box's 4 items, the 22 Level1 pick-ups and every catalogue row survive the clear.
        Assert.Equal(4, SQLite.Instance.GetHolderItems(BoxKey).Count);
        Assert.Equal(22, SQLite.Instance.GetPickUps("Level1").Count);
        Assert.Equal(items.Count, SQLite.Instance.GetAllItems().Count);
    }

    [Fact]
    public void HoldersKeepTheirItemsByKey()
    {
        Device();
        NewSave();
        var box = SQLite.Instance.GetHolderItems(BoxKey);
        var trader = SQLite.Instance.GetHolderItems(TraderKey);
        var traderRows = trader.Select(Row).ToList();
        // The box's four items come back in this order.
        Assert.Equal(new[] { "AmmoItem", "FoodItem", "DrugItem", "BatteryItem" }, box.Select(i => i.GetType().Name));
        var pistol = (WeaponItem)trader.Single(i => i is WeaponItem);
        Assert.Equal(CALIBER._9х18, pistol.Ammo.Caliber);
        Assert.Equal(0, pistol.Ammo.Count);

        // After these steps the box holds FoodItem with count 1, DrugItem, BatteryItem and the
        // trader's pistol with 8 rounds.
        box.RemoveAt(0);
        box[0].Count = 1;
        pistol.Ammo.Count = 8;
        box.Add(pistol);
        SQLite.Instance.SaveHolderItems(BoxKey, box);
        // The second save under the same key replaces the first, so reading back gives the list
        // once.
        SQLite.Instance.SaveHolderItems(BoxKey, box);
        Assert.Equal(box.Select(Row), SQLite.Instance.GetHolderItems(BoxKey).Select(Row));
        // The trader's saved rows are untouched, though its pistol object now sits in the box.
        Assert.Equal(traderRows, SQLite.Instance.GetHolderItems(TraderKey).Select(Row));
        Assert.Empty(SQLite.Instance.GetHolderItems("Scene Assets/Scenes/Level2.unity item 1"));

        // A weapon saved without ammo comes back with an empty stack of its calibre; rows nobody holds are gone.
        var empty = new WeaponItem("Rifle", "", 3f, 10f, new ItemSize(4, 2), "Icons/AssaultRifle.prefab", "PickUps/AssaultRifle.prefab", "Weapons/AssaultRifle.prefab",
            CALIBER._5x45x39, 30, 70f, 60f, 35f, 10f, WearTypes.LeftHand | WearTypes.RightHand, WearState.Bag, null);
        SQLite.Instance.SaveHolderItems(BoxKey, new[] { empty });
        var back = (WeaponItem)SQLite.Instance.GetHolderItems(BoxKey).Single();
        Assert.Equal(CALIBER._5x45x39, back.Ammo.Caliber);
        Assert.Equal(0, back.Ammo.Count);
        using (var connection = new SqliteConnection(ItemDatabase.Instance.ConnectionString))
        {
            connection.Open();
            // The pick-ups (25) and their weapons' ammo (4), the trader's 7 and its pistol's ammo, the enemy's 2, the ammo crate's 2, the box's weapon saved without ammo.
            Assert.Equal(25 + 4 + 7 + 1 + 2 + 2 + 1, Classes.Sum(c => (long)new SqliteCommand("SELECT count(*) FROM Saved" + c, connection).ExecuteScalar()));
        }
    }

    [Fact]
    public void ItemDatabaseMakesKeepsAndUpdatesTheSave()
    {
        string dir = Device();
        // The copied catalogue lives under data/data and the save under autosave, both in
        // persistent data.
        string data = Path.Combine(dir, "data", "data", "data.db"), save = Path.Combine(dir, "data", "autosave", "autoSave.db");
        // First run: the shipped file is copied, and the save is a new game's.
        Boot();
        // Byte-equal, so the copy is the shipped file unchanged.
        Assert.Equal(File.ReadAllBytes(Shipped), File.ReadAllBytes(data));
        Assert.Equal(22, SQLite.Instance.GetPickUps("Level1").Count);
        Assert.Empty(SQLite.Instance.GetItems(WearState.Inventory));
        // Two inventory items give the later boots a save to keep or lose.
        SQLite.Instance.SaveItems(WearState.Inventory, SQLite.Instance.GetAllItems().Take(2));

        // Unchanged: the save stays.
        Engine.Reset();
        Boot();
        Assert.Equal(2, SQLite.Instance.GetItems(WearState.Inventory).Count);

        // Changed, with a save: the new catalogue, the saved rows kept.
        ChangeShipped("UPDATE AmmoItem SET Price = 99");
        Engine.Reset();
        Boot();
        Assert.Equal(File.ReadAllBytes(Shipped), File.ReadAllBytes(data));
        Assert.All(SQLite.Instance.GetAllItems().OfType<AmmoItem>(), a => Assert.Equal(99f, a.Price));
        Assert.Equal(2, SQLite.Instance.GetItems(WearState.Inventory).Count);

        // Missing save: a new game.
        File.Delete(save);
        Engine.Reset();
        Boot();
        Assert.Empty(SQLite.Instance.GetItems(WearState.Inventory));
        Assert.All(SQLite.Instance.GetAllItems().OfType<AmmoItem>(), a => Assert.Equal(99f, a.Price));

        // Changed, without a save: a new game from the new file.
        SQLite.Instance.SaveItems(WearState.Inventory, SQLite.Instance.GetAllItems().Take(2));
        File.Delete(save);
        ChangeShipped("UPDATE AmmoItem SET Price = 7");
        Engine.Reset();
        Boot();
        Assert.Equal(File.ReadAllBytes(Shipped), File.ReadAllBytes(data));
        Assert.Empty(SQLite.Instance.GetItems(WearState.Inventory));
        Assert.All(SQLite.Instance.GetAllItems().OfType<AmmoItem>(), a => Assert.Equal(7f, a.Price));
        Assert.Equal(4, SQLite.Instance.GetHolderItems(BoxKey).Count);
    }

    [Fact]
    public void PickUpsAreSavedAndRecreatedPerScene()
    {
        Device();
        Boot();
        // Run drives the routine at once, so the 22 Level1 pick-ups exist when it returns.
        Run(PickUpManager.Instance.CreatePickUpItems("Level1"));
        var lying = Object.FindObjectsOfType<PickUpItem>();
        Assert.Equal(22, lying.Length);
        var rifle = lying.First(p => p.Item is WeaponItem);
        Assert.Equal(new Vector3(-7.5f, 0.5f, 4f), rifle.transform.position);
        Assert.Equal(30, ((WeaponItem)rifle.Item).Ammo.Count);
        Assert.NotNull(rifle.Body);

        // One is picked up, one dropped; the level is left, the second one opened.
        Object.Destroy(rifle.gameObject);
        var dropped = PickUpManager.Instance.GetPickUp(SQLite.Instance.GetAllItems().OfType<GarbageItem>().First());
        dropped.transform.position = new Vector3(1f, 2f, 3f);
        dropped.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        // The frame lets the destroy and the new pick-up's placement take effect before the pose
        // is read.
        Engine.Frame();
        var pose = dropped.transform.position;
        // Leaving Level1 removes what lies there, as the empty scene after a frame shows, and
        // keeps it for the return below.
        Run(PickUpManager.Instance.RemovePickUpItems("Level1"));
        Engine.Frame();
        Assert.Empty(Object.FindObjectsOfType<PickUpItem>());
        Run(PickUpManager.Instance.CreatePickUpItems("Level2"));
        // Level2's own three pick-ups appear, none of Level1's.
        Assert.Equal(new[] { "AmmoItem", "AquaItem", "GarbageItem" }, Object.FindObjectsOfType<PickUpItem>().Select(p => p.Item.GetType().Name));

        Run(PickUpManager.Instance.RemovePickUpItems("Level2"));
        Engine.Frame();
        Run(PickUpManager.Instance.CreatePickUpItems("Level1"));
        lying = Object.FindObjectsOfType<PickUpItem>();
        // Still 22: the rifle is gone and the garbage item was added.
        Assert.Equal(22, lying.Length);
        Assert.Equal(3, lying.Count(p => p.Item is WeaponItem));
        // The dropped item comes back at the exact position read earlier and with its 90° turn.
        var back = lying.Single(p => p.transform.position == pose);
        Assert.IsType<GarbageItem>(back.Item);
        Assert.True(Quaternion.Euler(0f, 90f, 0f) == back.transform.rotation);
        // Level2's three rows are unchanged by leaving it.
        Assert.Equal(3, SQLite.Instance.GetPickUps("Level2").Count);
    }
}
