/*
 * Stackable item that can be used up: UseItem lowers Count by one, which raises OnUpdateCount with
 * the new count, and then raises OnUseItem. currentSlot defaults to -1.
 */
using System;

public abstract class UsedItem : StackableItem
{
	public Action OnUseItem;
	public int currentSlot;

	public UsedItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, WearTypes wearType, WearState wearState, int slot = -1) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, count, wearType, wearState)
	{
		this.currentSlot = slot;
	}

	public void UseItem()
	{
		Count--;
		if (OnUseItem != null)
		{
			OnUseItem();
		}
	}
}
