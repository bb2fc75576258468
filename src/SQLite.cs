/*
 * Reads and writes items in a SQLite file, opening a new connection for every call. Catalogue
 * items come from tables named after their class; saved items are always inserted as new rows in
 * Saved tables and reached through ItemType and ItemId in the link tables. Each save goes through
 * Write, which replaces one owner's links in a transaction and then sweeps the saved rows left
 * unlinked, so saved rows are never updated in place. Loading follows a link through LoadSaved to
 * Select and Read, which build the object for the row's class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using Newtonsoft.Json;

/// <summary>
/// The item database (Data.sql): a catalogue table per item class, and the save, whose item rows
/// sit in "Saved" + class tables and are placed by PlayerItem (WearState), HolderItem (SaveKey) and
/// PickUp (scene and pose) rows.
/// </summary>
public class SQLite
{
    private static readonly SQLite instance = new SQLite();
    /// <summary>
    /// The single instance holds no per-call state; each method opens and disposes its own
    /// connection.
    /// </summary>
    public static SQLite Instance
    {
        get { return instance; }
    }

    // Weapons come before ammo, so the ammo of a deleted weapon is unused by the time ammo is swept.
    private static readonly string[] itemTypes =
    {
        "WeaponItem", "AmmoItem", "ArmorItem", "DrugItem", "EdibleItem", "FoodItem", "AquaItem",
        "AntiradinItem", "EnergyItem", "BatteryItem", "GarbageItem", "SpecialItem"
    };

    /// <summary>
    /// Joined with a class name it gives the saved table, such as SavedAmmoItem; an empty prefix
    /// means the catalogue table.
    /// </summary>
    private const string saved = "Saved";

    /// <summary>
    /// The shipped file has changed: its catalogue replaces the save's, its other tables are added
    /// where the save lacks them, and the saved rows stay.
    /// </summary>
    public void UpdateSave()
    {
        using (SqliteConnection connection = Open(ItemDatabase.Instance.ConnectionString))
        {
            // The shipped file's path is the default connection string without its nine-character
            // URI=file: prefix, so that string must start with it.
            Execute(connection, "ATTACH DATABASE @Path AS Data", new SqliteParameter("@Path", ItemDatabase.Instance.DefaultConnectionString.Substring("URI=file:".Length)));
            // Names and CREATE statements are collected, and the reader closed, before any table
            // is changed.
            List<string[]> tables = new List<string[]>();
            using (SqliteCommand command = Command(connection, "SELECT name, sql FROM Data.sqlite_master WHERE type = 'table'"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    tables.Add(new string[] { reader.GetString(0), reader.GetString(1) });
                }
            }
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                foreach (string[] table in tables)
                {
                    bool catalogue = Array.IndexOf(itemTypes, table[0]) >= 0;
                    bool exists = Convert.ToInt32(Scalar(connection, "SELECT count(*) FROM main.sqlite_master WHERE type = 'table' AND name = @Name", new SqliteParameter("@Name", table[0]))) > 0;
                    // A catalogue table already in the save is dropped so it can be rebuilt from
                    // the shipped copy.
                    if (catalogue && exists)
                    {
                        Execute(connection, "DROP TABLE main." + table[0]);
                    }
                    // Catalogue tables are always rebuilt and other tables only when missing; an
                    // existing non-catalogue table, such as one holding saved rows, is left as it
                    // is.
                    if (catalogue || !exists)
                    {
                        // An unqualified CREATE TABLE lands in main, and SELECT * lines up because
                        // both copies come from the same statement.
                        Execute(connection, table[1]);
                        Execute(connection, "INSERT INTO main." + table[0] + " SELECT * FROM Data." + table[0]);
                    }
                }
                // If any step throws, disposing the uncommitted transaction rolls every table
                // change back.
                transaction.Commit();
            }
            // Detaching comes after the transaction ends, as SQLite does not detach during one.
            Execute(connection, "DETACH DATABASE Data");
        }
    }

    /// <summary>
    /// A fresh copy of the shipped file becomes a new game's save: the player's items go, the
    /// catalogue and the world's rows stay.
    /// </summary>
    public void ClearSavedData(string connectionString)
    {
        // Going through Write, the sweep then deletes the saved rows only PlayerItem linked, while
        // HolderItem and PickUp links and their rows stay.
        Write(connectionString, connection => Execute(connection, "DELETE FROM PlayerItem"));
    }

    /// <summary>
    /// One new object per catalogue row.
    /// </summary>
    public List<BaseItem> GetAllItems()
    {
        List<BaseItem> items = new List<BaseItem>();
        using (SqliteConnection connection = Open(ItemDatabase.Instance.ConnectionString))
        {
            // Types are read in itemTypes order, each from its catalogue table with no condition.
            foreach (string type in itemTypes)
            {
                items.AddRange(Select(connection, string.Empty, type, string.Empty));
            }
        }
        return items;
    }

    /// <summary>
    /// The player's items saved under the state (Inventory: carried, Player: worn).
    /// </summary>
    public List<BaseItem> GetItems(WearState state)
    {
        // The enum's integer value is the key stored in the WearState column.
        return GetOwned("PlayerItem", "WearState", (int)state);
    }

    public void SaveItems(WearState state, IEnumerable<BaseItem> items)
    {
        SaveOwned("PlayerItem", "WearState", (int)state, items);
    }

    public List<BaseItem> GetHolderItems(string saveKey)
    {
        return GetOwned("HolderItem", "SaveKey", saveKey);
    }

    public void SaveHolderItems(string saveKey, IEnumerable<BaseItem> items)
    {
        SaveOwned("HolderItem", "SaveKey", saveKey, items);
    }

    public List<PickUpItemData> GetPickUps(string scene)
    {
        List<PickUpItemData> pickUps = new List<PickUpItemData>();
        using (SqliteConnection connection = Open(ItemDatabase.Instance.ConnectionString))
        using (SqliteCommand command = Command(connection, "SELECT * FROM PickUp WHERE Scene = @Scene ORDER BY Id", new SqliteParameter("@Scene", scene)))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                // Each row's item is loaded on the same connection while this reader is still
                // open; X to Z are the position and RX to RW the rotation.
                pickUps.Add(new PickUpItemData(Convert.ToInt32(reader["Id"]), Float(reader, "X"), Float(reader, "Y"), Float(reader, "Z"),
                    Float(reader, "RX"), Float(reader, "RY"), Float(reader, "RZ"), Float(reader, "RW"), LoadSaved(connection, reader)));
            }
        }
        return pickUps;
    }

    /// <summary>
    /// The scene's pick-ups become these.
    /// </summary>
    public void SavePickUps(string scene, IEnumerable<PickUpItemData> pickUps)
    {
        Write(ItemDatabase.Instance.ConnectionString, connection =>
        {
            // The scene's pick-ups are replaced rather than updated, so every save writes fresh
            // rows and fresh saved items, and the sweep removes the old items.
            Execute(connection, "DELETE FROM PickUp WHERE Scene = @Scene", new SqliteParameter("@Scene", scene));
            foreach (PickUpItemData data in pickUps)
            {
                // The item is inserted while the parameters are built, so its saved row exists
                // before the pick-up row naming it; its runtime class name picks the Saved table.
                Execute(connection, "INSERT INTO PickUp (Scene, X, Y, Z, RX, RY, RZ, RW, ItemType, ItemId) VALUES (@Scene, @X, @Y, @Z, @RX, @RY, @RZ, @RW, @ItemType, @ItemId)",
                    new SqliteParameter("@Scene", scene),
                    new SqliteParameter("@X", data.Position.x),
                    new SqliteParameter("@Y", data.Position.y),
                    new SqliteParameter("@Z", data.Position.z),
                    new SqliteParameter("@RX", data.Rotation.x),
                    new SqliteParameter("@RY", data.Rotation.y),
                    new SqliteParameter("@RZ", data.Rotation.z),
                    new SqliteParameter("@RW", data.Rotation.w),
                    new SqliteParameter("@ItemType", data.Item.GetType().Name),
                    new SqliteParameter("@ItemId", Insert(connection, data.Item)));
            }
        });
    }

    private List<BaseItem> GetOwned(string table, string column, object key)
    {
        List<BaseItem> items = new List<BaseItem>();
        using (SqliteConnection connection = Open(ItemDatabase.Instance.ConnectionString))
        using (SqliteCommand command = Command(connection, "SELECT ItemType, ItemId FROM " + table + " WHERE " + column + " = @Key ORDER BY Id", new SqliteParameter("@Key", key)))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                items.Add(LoadSaved(connection, reader));
            }
        }
        return items;
    }

    private void SaveOwned(string table, string column, object key, IEnumerable<BaseItem> items)
    {
        Write(ItemDatabase.Instance.ConnectionString, connection =>
        {
            // An owner's links are all replaced: deleting first means an empty items list leaves
            // the owner with nothing.
            Execute(connection, "DELETE FROM " + table + " WHERE " + column + " = @Key", new SqliteParameter("@Key", key));
            foreach (BaseItem item in items)
            {
                // One link per item, in enumeration order, each pointing at a freshly inserted
                // saved row.
                Execute(connection, "INSERT INTO " + table + " (" + column + ", ItemType, ItemId) VALUES (@Key, @ItemType, @ItemId)",
                    new SqliteParameter("@Key", key),
                    new SqliteParameter("@ItemType", item.GetType().Name),
                    new SqliteParameter("@ItemId", Insert(connection, item)));
            }
        });
    }

    /// <summary>
    /// Writes in one transaction, then deletes the saved item rows nothing refers to any more.
    /// </summary>
    private void Write(string connectionString, Action<SqliteConnection> write)
    {
        using (SqliteConnection connection = Open(connectionString))
        using (SqliteTransaction transaction = connection.BeginTransaction())
        {
            write(connection);
            foreach (string type in itemTypes)
            {
                // Saved rows of a type survive only while a link row of that type or, for ammo, a
                // saved weapon's AmmoId names them. The IS NOT NULL filter matters because NOT IN
                // against a list holding NULL matches no row. Example: unlinking weapon row 5 with
                // AmmoId 9 deletes row 5 at the WeaponItem step and ammo row 9 at the AmmoItem
                // step of the same call.
                Execute(connection, "DELETE FROM " + saved + type + " WHERE Id NOT IN (SELECT ItemId FROM PlayerItem WHERE ItemType = @Type"
                    + " UNION SELECT ItemId FROM HolderItem WHERE ItemType = @Type UNION SELECT ItemId FROM PickUp WHERE ItemType = @Type"
                    + " UNION SELECT AmmoId FROM SavedWeaponItem WHERE @Type = 'AmmoItem' AND AmmoId IS NOT NULL)", new SqliteParameter("@Type", type));
            }
            // Nothing is kept unless both the write and the sweep succeed.
            transaction.Commit();
        }
    }

    /// <summary>
    /// Saves the item as a new row; a weapon's loaded ammo goes first, as its own row.
    /// </summary>
    private long Insert(SqliteConnection connection, BaseItem item)
    {
        List<SqliteParameter> parameters = new List<SqliteParameter>(item.GetParameters());
        WeaponItem weapon = item as WeaponItem;
        if (weapon != null)
        {
            // The ammo is inserted first by recursion and its new row id becomes @AmmoId; a weapon
            // without ammo passes a null value.
            parameters.Add(new SqliteParameter("@AmmoId", weapon.Ammo != null ? (object)Insert(connection, weapon.Ammo) : null));
        }
        // The item's Values text is appended as the VALUES clause, so it must follow that table's
        // column order.
        Execute(connection, "INSERT INTO " + saved + item.GetType().Name + " VALUES " + item.Values, parameters.ToArray());
        // last_insert_rowid is this connection's latest insert, and since the ammo went in earlier
        // it is the item's own row; SQLite returns it as a 64-bit integer, which the cast to long
        // expects.
        return (long)Scalar(connection, "SELECT last_insert_rowid()");
    }

    private BaseItem LoadSaved(SqliteConnection connection, IDataRecord link)
    {
        // The link's ItemType picks the Saved table and ItemId the row; a link to a missing row
        // makes [0] throw.
        return Select(connection, saved, (string)link["ItemType"], " WHERE Id = @Id", new SqliteParameter("@Id", link["ItemId"]))[0];
    }

    private List<BaseItem> Select(SqliteConnection connection, string prefix, string type, string condition, params SqliteParameter[] parameters)
    {
        List<BaseItem> items = new List<BaseItem>();
        // The table name is prefix plus type, and condition is appended as written, so it starts
        // with a space when given.
        using (SqliteCommand command = Command(connection, "SELECT * FROM " + prefix + type + condition, parameters))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                items.Add(Read(connection, prefix, type, reader));
            }
        }
        return items;
    }

    private BaseItem Read(SqliteConnection connection, string prefix, string type, IDataRecord row)
    {
        // These columns are read for every class, so every catalogue and saved table must have
        // them all; a NULL in one makes the cast or Convert throw.
        string name = (string)row["Name"];
        string description = (string)row["Description"];
        float weight = Float(row, "Weight");
        float price = Float(row, "Price");
        ItemSize size = new ItemSize(Int(row, "IconColumn"), Int(row, "IconRow"));
        string iconPath = (string)row["IconPath"];
        string pickUpPath = (string)row["PickUpPath"];
        int count = Int(row, "Count");
        WearTypes wearType = (WearTypes)Int(row, "WearType");
        WearState wearState = (WearState)Int(row, "WearState");

        switch (type)
        {
            case "WeaponItem":
                // Ammo is loaded with the same prefix, so a saved weapon gets its saved ammo row
                // and a catalogue weapon gets catalogue ammo.
                CALIBER caliber = (CALIBER)Int(row, "Caliber");
                return new WeaponItem(name, description, weight, price, size, iconPath, pickUpPath, (string)row["ModelPath"], caliber, Int(row, "AmmoCount"),
                    Float(row, "Accuracy"), Float(row, "Comfort"), Float(row, "Damage"), Float(row, "FireRate"), wearType, wearState, Int(row, "CurrentSlot"),
                    LoadAmmo(connection, prefix, row["AmmoId"], caliber));
            case "AmmoItem":
                return new AmmoItem(name, description, weight, price, size, iconPath, pickUpPath, count, (CALIBER)Int(row, "Caliber"), wearType, wearState);
            case "ArmorItem":
                // Features are stored as JSON text of an ArmorFeature array.
                return new ArmorItem(name, description, weight, price, size, iconPath, pickUpPath, Int(row, "Strength"), wearType, wearState,
                    JsonConvert.DeserializeObject<ArmorFeature[]>((string)row["Features"]));
            case "DrugItem":
                return new DrugItem(name, description, weight, price, size, iconPath, pickUpPath, count, (string)row["HealPower"], wearType, wearState, Int(row, "CurrentSlot"));
            case "EdibleItem":
                EdibleItem edible = new EdibleItem(name, description, weight, price, size, iconPath, pickUpPath, count, wearType, wearState, (string)row["HealPower"], Float(row, "Calories"));
                // CurrentSlot is set on the object after construction rather than passed in.
                edible.currentSlot = Int(row, "CurrentSlot");
                return edible;
            case "FoodItem":
                return new FoodItem(name, description, weight, price, size, iconPath, pickUpPath, count, (string)row["HealPower"], Float(row, "Calories"), wearType, wearState, Int(row, "CurrentSlot"));
            case "AquaItem":
                return new AquaItem(name, description, weight, price, size, iconPath, pickUpPath, count, (string)row["HealPower"], Float(row, "Calories"), wearType, wearState, Int(row, "CurrentSlot"));
            case "AntiradinItem":
                return new AntiradinItem(name, description, weight, price, size, iconPath, pickUpPath, count, Float(row, "Antiradin"), wearType, wearState, Int(row, "CurrentSlot"));
            case "EnergyItem":
                return new EnergyItem(name, description, weight, price, size, iconPath, pickUpPath, count, Float(row, "Energy"), wearType, wearState, Int(row, "CurrentSlot"));
            case "BatteryItem":
                return new BatteryItem(name, description, weight, price, size, iconPath, pickUpPath, count, Float(row, "Capacity"), wearType, wearState, Int(row, "CurrentSlot"));
            case "GarbageItem":
                return new GarbageItem(name, description, weight, price, size, iconPath, pickUpPath, count, wearType, wearState);
            case "SpecialItem":
                return new SpecialItem(name, description, weight, price, size, iconPath, pickUpPath, (string)row["Info"], (string)row["PrefabPath"], wearType, wearState);
        }
        // Reached for any type the switch does not name.
        throw new ArgumentException("Unknown item type " + type);
    }

    /// <summary>
    /// The weapon's saved ammo, or an empty stack of the first catalogue ammo of its calibre.
    /// </summary>
    private AmmoItem LoadAmmo(SqliteConnection connection, string prefix, object ammoId, CALIBER caliber)
    {
        if (ammoId != DBNull.Value)
        {
            // An AmmoId with no row in that table makes [0] throw.
            return (AmmoItem)Select(connection, prefix, "AmmoItem", " WHERE Id = @Id", new SqliteParameter("@Id", ammoId))[0];
        }
        // The catalogue ammo of the calibre with the lowest Id is chosen: with rows 3 and 7 of
        // that calibre, row 3. Null comes back when none exists.
        List<BaseItem> ammo = Select(connection, string.Empty, "AmmoItem", " WHERE Caliber = @Caliber ORDER BY Id LIMIT 1", new SqliteParameter("@Caliber", (int)caliber));
        return ammo.Count > 0 ? (AmmoItem)((AmmoItem)ammo[0]).Copy(0) : null;
    }

    private static int Int(IDataRecord row, string column)
    {
        // Convert accepts INTEGER or REAL storage; a stored 2.5 reads as 2, since Convert rounds
        // halves to even.
        return Convert.ToInt32(row[column]);
    }

    private static float Float(IDataRecord row, string column)
    {
        // A REAL comes back as a double and is narrowed to float here.
        return Convert.ToSingle(row[column]);
    }

    private static SqliteConnection Open(string connectionString)
    {
        // The caller owns the opened connection and must dispose it.
        SqliteConnection connection = new SqliteConnection(connectionString);
        connection.Open();
        return connection;
    }

    private static SqliteCommand Command(SqliteConnection connection, string sql, params SqliteParameter[] parameters)
    {
        SqliteCommand command = new SqliteCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        return command;
    }

    private static void Execute(SqliteConnection connection, string sql, params SqliteParameter[] parameters)
    {
        using (SqliteCommand command = Command(connection, sql, parameters))
        {
            command.ExecuteNonQuery();
        }
    }

    private static object Scalar(SqliteConnection connection, string sql, params SqliteParameter[] parameters)
    {
        using (SqliteCommand command = Command(connection, sql, parameters))
        {
            // ExecuteScalar returns the first column of the first row, or null when there is none.
            return command.ExecuteScalar();
        }
    }
}
