/*
 * Non-stackable item with a free-text info block and a prefab path, both saved as SQLite text
 * parameters. The info text holds lines of name=value pairs, which the Infos property parses on
 * first access into a cached SpecialItemInfo list. Copy rebuilds the item through its constructor,
 * so the copy starts without the cache and parses its info again.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Both feature classes are marked Serializable, with SerializeField on their fields, so Unity can
/// serialize them.
/// </summary>
[Serializable]
public class SpecialItemFeature
{
	[SerializeField]
	public string featureName;
	[SerializeField]
	public float featureValue;
}

[Serializable]
public class SpecialItemInfo
{
	[SerializeField]
	public List<SpecialItemFeature> features = new List<SpecialItemFeature>();
}

public class SpecialItem : BaseItem
{
	/// <summary>
	/// Cache for Infos, null until the first read.
	/// </summary>
	private SpecialItemInfo infos;

	public SpecialItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, string info, string prefabPath, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, wearType, wearState)
	{
		// Special items do not stack, so the count is fixed at 1.
		this.m_count = 1;
		Info = info;
		PrefabPath = prefabPath;
	}

	public SpecialItemInfo Infos
	{
		get
		{
			// Parsing happens only once, and later reads return the cached list even if Info
			// changes.
			if (infos == null)
			{
				string infoStr = Info;
				if (string.IsNullOrEmpty(infoStr))
				{
					infos = new SpecialItemInfo();
					return infos;
				}

				// For example, "armor=2.5\n\nspeed" gives one feature (armor, 2.5), skips the
				// empty line and logs an error for "speed".
				string[] splittedInfo = infoStr.Split('\n');

				infos = new SpecialItemInfo();

				for (int i = 0; i < splittedInfo.Length; i++)
				{
					if (string.IsNullOrEmpty(splittedInfo[i]))
					{
						continue;
					}

					string[] splittedFeature = splittedInfo[i].Split('=');
					// A line with more than one equals sign, such as a=b=c, also fails this check
					// and is skipped with an error.
					if (splittedFeature.Length != 2)
					{
						Debug.LogError("Error in info of the special item. Line index " + i + " " + splittedInfo[i]);
					}
					else
					{
						float featureValue = 0;
						// Values are written with a dot, whatever the machine's culture.
						if (!float.TryParse(splittedFeature[1], NumberStyles.Float, CultureInfo.InvariantCulture, out featureValue))
						{
							Debug.LogError("Error in info of the special item. Line index " + i + " " + splittedInfo[i]);
						}
						else
						{
							infos.features.Add(new SpecialItemFeature() { featureName = splittedFeature[0], featureValue = featureValue });
						}
					}
				}
			}
			return infos;
		}
	}

	public string Info { get; protected set; }
	public string PrefabPath { get; protected set; }

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @Count, @Info, @PrefabPath, @WearType, @WearState)"; }
	}

	public override BaseItem Copy()
	{
		return new SpecialItem(Name, Description, Weight, Price, IconSize, IconPath, PickUpPath, Info, PrefabPath, WearType, wearState);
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
			new SqliteParameter("@Info", Info),
			new SqliteParameter("@PrefabPath", PrefabPath),
			new SqliteParameter("@WearType", (int)WearType),
			new SqliteParameter("@WearState", (int)this.wearState)
		};
	}
}
