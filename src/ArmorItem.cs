/*
 * Non-stackable armor item with a strength value and an optional list of features, saved as SQLite
 * parameters. The features list is written as a JSON string into @Features. Copy builds a fresh
 * instance through the constructor, so the copy gets its own list.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
using Newtonsoft.Json;

public class ArmorItem : BaseItem
{
	public ArmorItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int strength, WearTypes wearType, WearState wearState, params ArmorFeature[] features) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, wearType, wearState)
	{
		// Armor never stacks, so the count is fixed at 1 and TotalPrice equals Price.
		this.m_count = 1;
		Strength = strength;
		// Called with no features, params gives an empty array, so Features stays null and
		// serializes to the JSON text null.
		if (features != null && features.Length > 0)
		{
			Features = new List<ArmorFeature>(features);
		}
	}

	public int Strength { get; protected set; }

	public List<ArmorFeature> Features { get; protected set; }

	public override string ToString()
	{
		return base.ToString() + string.Format("Protection:{0}, WearOn:{1}, CanWearOn:{2}", Strength, wearState, WearType);
	}

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @Strength, @Features, @WearType, @WearState)"; }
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
			new SqliteParameter("@Strength", Strength),
			new SqliteParameter("@Features", JsonConvert.SerializeObject(Features)),
			new SqliteParameter("@WearType", (int)WearType),
			new SqliteParameter("@WearState", (int)this.wearState)
		};
	}

	public override BaseItem Copy()
	{
		// ToArray gives the new item a separate list, so changing one item's features leaves the
		// other's list as it was.
		return new ArmorItem(Name, Description, Weight, Price, IconSize, IconPath, PickUpPath, Strength, WearType, wearState, Features != null ? Features.ToArray() : null);
	}
}
