/*
 * Drug item that adds a calorie value, extending the save placeholders and parameters with
 * @Calories after @HealPower. It declares no Copy overrides, so copies come from DrugItem's
 * MemberwiseClone and remain EdibleItem objects, or objects of the subclass's type.
 */
using Mono.Data.Sqlite;

public class EdibleItem : DrugItem
{
	/// <summary>
	/// This parameter order puts wear type and state before heal power and calories, unlike
	/// DrugItem's constructor, so the base call reorders them; AquaItem and FoodItem pass arguments
	/// in this order.
	/// </summary>
	public EdibleItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, WearTypes wearType, WearState wearState, string healpower, float calories) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, healpower, wearType, wearState)
	{
		Calories = calories;
	}

	public float Calories { get; private set; }

	public override string ToString()
	{
		// Appends heal power and calories after the base text, which ends with the count and a
		// space.
		return base.ToString() + string.Format("Healpower: {0}, Calories: {1}", HealPower, Calories);
	}

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @HealPower, @Calories, @WearType, @WearState, @CurrentSlot)"; }
	}

	public override SqliteParameter[] GetParameters()
	{
		return new SqliteParameter[] {
			new SqliteParameter ("@Id", null),
			new SqliteParameter ("@Name", Name),
			new SqliteParameter ("@Description", Description),
			new SqliteParameter ("@Weight", Weight),
			new SqliteParameter ("@Price", Price),
			new SqliteParameter ("@IconColumn", IconSize.column),
			new SqliteParameter ("@IconRow", IconSize.row),
			new SqliteParameter ("@IconPath", IconPath),
			new SqliteParameter ("@PickUpPath", PickUpPath),
			new SqliteParameter ("@Count", m_count),
			new SqliteParameter ("@HealPower", HealPower),
			new SqliteParameter ("@Calories", Calories),
			new SqliteParameter ("@WearType", (int)WearType),
			new SqliteParameter ("@WearState", (int)wearState),
			new SqliteParameter ("@CurrentSlot", currentSlot),
		};
	}
}
