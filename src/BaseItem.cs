/*
 * Common base for all inventory items. It holds the shared descriptive fields and derives quest
 * status, prefab name and totals from them. Subclasses must supply copying and the SQLite save
 * parameters. Count and TotalWeight here ignore stacking, and StackableItem overrides both.
 */
using UnityEngine;
using Mono.Data.Sqlite;

public abstract class BaseItem
{
	public WearState wearState;
	protected int m_count;

	public BaseItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, WearTypes wearType, WearState wearState)
	{
		Name = name;
		Description = description;
		Price = price;
		Weight = weight;
		IconSize = iconSize;
		IconPath = iconPath;
		PickUpPath = pickUpPath;
		WearType = wearType;
		this.wearState = wearState;
	}

	public string Name { get; protected set; }
	public string Description { get; protected set; }
	public float Price { get; protected set; }
	public float Weight { get; protected set; }
	public ItemSize IconSize { get; protected set; }
	public string IconPath { get; protected set; }
	public string PickUpPath { get; protected set; }
	public WearTypes WearType { get; protected set; }

	public bool IsQuestItem
	{
		// Quest status is kept in the sign of Price, and a price of 0 or below marks a quest item:
		// setting true on price 5 stores -5, and setting false restores 5.
		get { return Price <= 0; }
		set { Price = value ? -Mathf.Abs(Price) : Mathf.Abs(Price); }
	}

	public string PrefabName
	{
		get
		{
			int index = IconPath.LastIndexOf('/');
			if (index == -1)
			{
				Debug.LogError("No slashes in path");
				return string.Empty;
			}
			string nameWithExtension = IconPath.Substring(index + 1);
			// Drops the last seven characters, the length of ".prefab", whatever the actual
			// extension: "Icons/Knife.prefab" gives "Knife".
			return nameWithExtension.Substring(0, nameWithExtension.Length - ".prefab".Length);
		}
	}

	public virtual int Count
	{
		get { return m_count; }
		set { }
	}

	public virtual float TotalWeight
	{
		get { return Weight; }
	}

	public virtual float TotalPrice
	{
		get { return Price * m_count; }
	}

	public override string ToString()
	{
		return string.Format("[{0}] Name: {1}, Weight: {2:f2}, Price: {3:f2}, Count: {4} ", this.GetType(), Name, Weight, Price, Count);
	}

	public abstract BaseItem Copy();
	public abstract string Values { get; }
	public abstract SqliteParameter[] GetParameters();
}
