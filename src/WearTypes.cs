/// <summary>
/// Slot flags start at bit one, so Head is 2 and ArmorSlot is 128; WearState is a separate plain
/// enum with eight values.
/// </summary>
[System.Flags]
public enum WearTypes {

	None		= 0,
	Head		= 1 << 1,
	Body		= 1 << 2,
	LeftHand	= 1 << 3,
	RightHand	= 1 << 4,
	Legs		= 1 << 5,
	QuickSelect	= 1 << 6,
	ArmorSlot	= 1 << 7

}

public enum WearState{
	None,
	Player,
	Inventory,
	Bag,
	AllBuyItems,
	ItemsForBuy,
	AllSaleItems,
	ItemsForSale
}
