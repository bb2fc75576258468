/*
 * Stackable, usable item whose heal power is kept as a string and saved as text in @HealPower. It
 * is the base of EdibleItem, so its MemberwiseClone-based Copy overloads also serve edible
 * subclasses. These copies keep their real runtime type, and all fields, including Calories, are
 * copied.
 */
using Mono.Data.Sqlite;

public class DrugItem : UsedItem
{
	public DrugItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, string healpower, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState, -1)
	{
		// HealPower is stored as given and is not parsed anywhere in this class.
		HealPower = healpower;
	}

	public DrugItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, string healpower, WearTypes wearType, WearState wearState, int slot) :
		this(name, description, weight, price, iconSize, iconPath, pickUpPath, count, healpower, wearType, wearState)
	{
		this.currentSlot = slot;
	}

	public string HealPower { get; private set; }

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @HealPower, @WearType, @WearState, @CurrentSlot)"; }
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
			new SqliteParameter("@HealPower", HealPower),
			new SqliteParameter("@WearType", (int)WearType),
			new SqliteParameter("@WearState", (int)wearState),
			new SqliteParameter("@CurrentSlot", currentSlot)
		};
	}

	public override StackableItem Copy(int count)
	{
		DrugItem item = (DrugItem)this.MemberwiseClone();
		// m_count is set on the clone directly, so no count-change callback fires; Copy(1) from a
		// stack of 4 returns a single item and leaves the stack at 4.
		item.m_count = count;
		return item;
	}

	public override BaseItem Copy()
	{
		return (DrugItem)this.MemberwiseClone();
	}
}
