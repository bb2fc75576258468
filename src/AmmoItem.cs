/*
 * Describes a stack of ammunition that carries a caliber on top of the usual stackable data, and
 * maps it to SQLite parameters for storage. Values gives the placeholder list for a row, and
 * GetParameters supplies a value for each placeholder. The two Copy overrides clone the item in
 * memory.
 */
using Mono.Data.Sqlite;

public class AmmoItem : StackableItem
{
    public AmmoItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count,
        CALIBER caliber,
        WearTypes wearType, WearState wearState) :
        base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState)
    {
        Caliber = caliber;
    }

    public CALIBER Caliber { get; private set; }

    public override string Values
    {
        get
        {
            // Every placeholder here needs a parameter of the same name in GetParameters.
            // Parameters are matched by name, so @Count and @Caliber may appear in a different
            // order in the two lists.
            return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @Caliber, @WearType, @WearState)";
        }
    }

    public override SqliteParameter[] GetParameters()
    {
        return new SqliteParameter[] {
                new SqliteParameter("@Id", null),
                new SqliteParameter("@Name", Name),
                new SqliteParameter("@Description", Description),
                new SqliteParameter("@Weight", Weight),
                new SqliteParameter("@Price", Price),
                new SqliteParameter("@IconColumn", IconSize.column),
                new SqliteParameter("@IconRow", IconSize.row),
                new SqliteParameter("@IconPath", IconPath),
                new SqliteParameter("@PickUpPath", PickUpPath),
                new SqliteParameter("@Caliber", (int)Caliber),
                new SqliteParameter("@Count", m_count),
                new SqliteParameter("@WearType", (int)WearType),
                new SqliteParameter("@WearState", (int)wearState)
        };
    }

    public override string ToString()
    {
        return base.ToString() + string.Format("Caliber: {0}", Caliber.ToString());
    }

    public override StackableItem Copy(int count)
    {
        // MemberwiseClone makes a new object, so only the copy gets the new count. For example,
        // Copy(10) on a stack of 30 returns a stack of 10 and the original still holds 30.
        // Reference-type fields are shared between the two objects.
        AmmoItem item = (AmmoItem)MemberwiseClone();
        item.m_count = count;
        return item;
    }

    public override BaseItem Copy()
    {
        // Keeps the current count, unlike Copy(int).
        return (AmmoItem)MemberwiseClone();
    }
}
