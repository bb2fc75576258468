/*
 * Describes a stackable, usable item carrying an anti-radiation amount, and turns it into named
 * SQLite parameters for saving. Values lists the placeholders in the order GetParameters supplies
 * them, with the anti-radiation amount between @Count and @WearType, and @Id is passed as null.
 * Both Copy overloads use MemberwiseClone, so a copy keeps every field of this item, including the
 * OnUpdateCount and OnUseItem subscribers.
 */
using Mono.Data.Sqlite;

public class AntiradinItem : UsedItem
{
	/// <summary>
	/// The slot is passed to UsedItem as -1, and the overload below overwrites it after this body
	/// runs.
	/// </summary>
	public AntiradinItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, float antiRadin, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState, -1)
	{
		AntiRadiation = antiRadin;
	}

	public AntiradinItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, float antiRadin, WearTypes wearType, WearState wearState, int slot) :
		this(name, description, weight, price, iconSize, iconPath, pickUpPath, count, antiRadin, wearType, wearState)
	{
		this.currentSlot = slot;
	}

	public float AntiRadiation { get; private set; }

	public string TableName
	{
		get { return "SavedAntiradinItem"; }
	}

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @Antiradin, @WearType, @WearState, @CurrentSlot)"; }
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
			new SqliteParameter("@Antiradin", AntiRadiation),
			new SqliteParameter("@WearType", (int)WearType),
			new SqliteParameter("@WearState", (int)this.wearState),
			new SqliteParameter("@CurrentSlot", currentSlot)
		};
	}

	public override StackableItem Copy(int count)
	{
		// Setting m_count directly, not Count, keeps OnUpdateCount from firing on the copy;
		// copying a stack of 5 with count 2 gives a 2-item copy and leaves this item at 5.
		AntiradinItem item = (AntiradinItem)this.MemberwiseClone();
		item.m_count = count;
		return item;
	}

	public override BaseItem Copy()
	{
		return (AntiradinItem)this.MemberwiseClone();
	}
}
