/*
 * Stackable, usable battery item with a capacity value. It is written out as named SQLite
 * parameters in the order Values lists them, with capacity between @Count and @WearType and @Id
 * passed as null. Both Copy overloads use MemberwiseClone, so a copy shares this item's
 * OnUpdateCount and OnUseItem subscribers.
 */
using Mono.Data.Sqlite;

public class BatteryItem : UsedItem
{
	/// <summary>
	/// The slot starts at -1, and the overload with a slot parameter sets currentSlot after this
	/// constructor finishes.
	/// </summary>
	public BatteryItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, float capacity, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState, -1)
	{
		Capacity = capacity;
	}

	public BatteryItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, float capacity, WearTypes wearType, WearState wearState, int slot) :
		this(name, description, weight, price, iconSize, iconPath, pickUpPath, count, capacity, wearType, wearState)
	{
		this.currentSlot = slot;
	}

	public float Capacity { get; private set; }

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @Capacity, @WearType, @WearState, @CurrentSlot)"; }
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
			new SqliteParameter("@Capacity", Capacity),
			new SqliteParameter("@WearType", (int)WearType),
			new SqliteParameter("@WearState", (int)wearState),
			new SqliteParameter("@CurrentSlot", currentSlot)
		};
	}

	public override StackableItem Copy(int count)
	{
		BatteryItem item = (BatteryItem)this.MemberwiseClone();
		// Assigning m_count instead of Count means the copy's OnUpdateCount is not raised; Copy(3)
		// on a stack of 10 returns a 3-count copy, and this item stays at 10.
		item.m_count = count;
		return item;
	}

	public override BaseItem Copy()
	{
		return (BatteryItem)this.MemberwiseClone();
	}
}
