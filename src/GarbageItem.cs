/*
 * Plain stackable item with no use action and no slot, saved through the base item columns only,
 * with @Id passed as null. Copies come from MemberwiseClone, which keeps this item's OnUpdateCount
 * subscriber.
 */
using Mono.Data.Sqlite;

public class GarbageItem : StackableItem
{
	public GarbageItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState)
	{
	}

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @WearType, @WearState)"; }
	}

	public override SqliteParameter[] GetParameters()
	{
		return new SqliteParameter[]
		{
			new SqliteParameter("@Id", null),
			new SqliteParameter("@Name", Name),
			new SqliteParameter("@Description", Description),
			new SqliteParameter("@Weight", Weight),
			new SqliteParameter("@Price", Price),
			new SqliteParameter("@IconColumn", IconSize.column),
			new SqliteParameter("@IconRow", IconSize.row),
			new SqliteParameter("@IconPath", IconPath),
			new SqliteParameter("@PickUpPath", PickUpPath),
			new SqliteParameter("@Count", m_count),
			new SqliteParameter("@WearType", (int)WearType),
			new SqliteParameter("@WearState", (int)this.wearState)
		};
	}

	public override StackableItem Copy(int count)
	{
		GarbageItem item = (GarbageItem)this.MemberwiseClone();
		// Setting the field instead of Count skips OnUpdateCount for the copy; Copy(1) on a stack
		// of 3 gives a 1-count copy, and the original still holds 3.
		item.m_count = count;
		return item;
	}

	public override BaseItem Copy()
	{
		return (GarbageItem)this.MemberwiseClone();
	}
}
