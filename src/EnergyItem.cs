/*
 * Stackable, usable item carrying an energy amount. It is saved through named SQLite parameters
 * that follow the order of Values, with energy between @Count and @WearType and @Id left null. Its
 * Copy overloads rely on MemberwiseClone, so the copy keeps the same OnUpdateCount and OnUseItem
 * subscribers as this item.
 */
using Mono.Data.Sqlite;

public class EnergyItem : UsedItem
{
	/// <summary>
	/// currentSlot begins at -1 through UsedItem, and the slot overload replaces it afterwards.
	/// </summary>
	public EnergyItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, float energy, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState, -1)
	{
		Energy = energy;
	}

	public EnergyItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, float energy, WearTypes wearType, WearState wearState, int slot) :
		this(name, description, weight, price, iconSize, iconPath, pickUpPath, count, energy, wearType, wearState)
	{
		this.currentSlot = slot;
	}

	public float Energy { get; private set; }

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @Energy, @WearType, @WearState, @CurrentSlot)"; }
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
			new SqliteParameter("@Energy", Energy),
			new SqliteParameter("@WearType", (int)WearType),
			new SqliteParameter("@WearState", (int)wearState),
			new SqliteParameter("@CurrentSlot", currentSlot)
		};
	}

	public override StackableItem Copy(int count)
	{
		EnergyItem item = (EnergyItem)this.MemberwiseClone();
		// Writing m_count bypasses the Count setter, so OnUpdateCount is not called; Copy(2) on a
		// stack of 6 gives a 2-count copy and leaves this stack at 6.
		item.m_count = count;
		return item;
	}

	public override BaseItem Copy()
	{
		return (EnergyItem)this.MemberwiseClone();
	}
}
