/*
 * Edible item type with no fields of its own. Its constructors pass arguments to EdibleItem in
 * that class's order, and the slot overload stores the slot after the main constructor runs.
 * Saving and copying are inherited.
 */
using Mono.Data.Sqlite;

public class FoodItem : EdibleItem
{
	public FoodItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, string healpower, float calories, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState, healpower, calories)
	{
	}

	public FoodItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, string healpower, float calories, WearTypes wearType, WearState wearState, int slot) :
		this(name, description, weight, price, iconSize, iconPath, pickUpPath, count, healpower, calories, wearType, wearState)
	{
		this.currentSlot = slot;
	}
}
