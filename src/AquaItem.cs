/*
 * Edible item type that adds no fields of its own; its constructors reorder the arguments into
 * EdibleItem's order, with wear type and state before heal power and calories. Saving and copying
 * come from EdibleItem and DrugItem.
 */
using Mono.Data.Sqlite;

public class AquaItem : EdibleItem
{
	public AquaItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, string healpower, float calories, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState, healpower, calories)
	{
	}

	public AquaItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, string healpower, float calories, WearTypes wearType, WearState wearState, int slot) :
		this(name, description, weight, price, iconSize, iconPath, pickUpPath, count, healpower, calories, wearType, wearState)
	{
		this.currentSlot = slot;
	}
}
