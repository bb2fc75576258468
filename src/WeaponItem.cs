/*
 * Non-stackable weapon with a caliber, magazine size, handling stats and an optional loaded ammo
 * item. Loaded ammo adds its own weight and price to the weapon's totals, and Unload hands the
 * rounds back as a new ammo item. Copy duplicates the weapon along with a copy of its ammo. The
 * stats are saved as named SQLite parameters, with caliber and wear values stored as integers.
 */
using
	System;
using Mono.Data.Sqlite;
using UnityEngine;

public class WeaponItem : BaseItem
{
	public WeaponItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, string modelPath, CALIBER caliber, int ammoCount, float accuracy, float comfort, float damage, float fireRate, WearTypes wearType, WearState wearState, AmmoItem ammo) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, wearType, wearState)
	{
		// A weapon never stacks, so with m_count at 1 the base TotalPrice is just Price.
		this.m_count = 1;
		ModelPath = modelPath;
		Caliber = caliber;
		AmmoCount = ammoCount;
		Accuracy = accuracy;
		Comfort = comfort;
		Damage = damage;
		FireRate = fireRate;

		if (ammo != null)
		{
			// Ammo of a different caliber is only logged and not loaded, so Ammo stays null.
			if (ammo.Caliber != caliber)
			{
				Debug.Log(Name + " " + caliber + " try load " + ammo.Caliber);
			}
			else
			{
				Ammo = ammo;
			}
		}
	}

	/// <summary>
	/// The slot overload runs the main constructor first and then replaces the default slot of -1.
	/// </summary>
	public WeaponItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, string modelPath, CALIBER caliber, int ammoCount, float accuracy, float comfort, float damage, float fireRate, WearTypes wearType, WearState wearState, int slot, AmmoItem ammo) :
		this(name, description, weight, price, iconSize, iconPath, pickUpPath, modelPath, caliber, ammoCount, accuracy, comfort, damage, fireRate, wearType, wearState, ammo)
	{
		this.currentSlot = slot;
	}

	public CALIBER Caliber { get; private set; }
	public AmmoItem Ammo { get; private set; }
	public int AmmoCount { get; private set; }
	public float Accuracy { get; private set; }
	public float Comfort { get; private set; }
	public float Damage { get; private set; }
	public float FireRate { get; private set; }
	public string ModelPath { get; private set; }

	public override float TotalWeight
	{
		get
		{
			if (Ammo != null)
			{
				return base.TotalWeight + Ammo.TotalWeight;
			}
			return base.TotalWeight;
		}
	}

	public override float TotalPrice
	{
		get
		{
			if (Ammo != null)
			{
				return base.TotalPrice + Ammo.TotalPrice;
			}
			return base.TotalPrice;
		}
	}

	public override string Values
	{
		get { return "(@Id, @Name, @Description, @Weight, @Price, @IconColumn, @IconRow, @IconPath, @PickUpPath, @ModelPath, @Count, @Caliber, @AmmoCount, @Accuracy, @Comfort,@Damage, @FireRate, @WearType, @WearState, @AmmoId, @CurrentSlot)"; }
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
			new SqliteParameter ("@ModelPath", ModelPath),
			new SqliteParameter ("@Count", m_count),
			new SqliteParameter ("@Caliber", (int)Caliber),
			new SqliteParameter ("@AmmoCount", AmmoCount),
			new SqliteParameter ("@Accuracy", Accuracy),
			new SqliteParameter ("@Comfort", Comfort),
			new SqliteParameter ("@Damage", Damage),
			new SqliteParameter ("@FireRate", FireRate),
			new SqliteParameter ("@WearType", (int)WearType),
			new SqliteParameter ("@WearState", (int)wearState),
			new SqliteParameter("@CurrentSlot", currentSlot)
		};
	}

	public override string ToString()
	{
		// A weapon with no ammo shows 0 loaded rounds against its AmmoCount, for example
		// Ammo:0/30.
		return base.ToString() +
			string.Format("Caliber:{0}, Damage:{1}, Ammo:{2}/{3}, WearOn:{4}, CanWearOn:{5}", Caliber, Damage, Ammo != null ? Ammo.Count : 0, AmmoCount, wearState, WearType);
	}

	public Action<AmmoItem> OnUnload;

	public AmmoItem Unload()
	{
		// Ammo must be loaded, because with Ammo null this line throws. The returned copy takes
		// over the rounds, and the loaded ammo object stays attached with its count set to 0.
		AmmoItem ammo = (AmmoItem)Ammo.Copy(Ammo.Count);
		Ammo.Count = 0;

		// OnUnload receives the new ammo item after the weapon's own ammo has been emptied.
		if (OnUnload != null)
		{
			OnUnload(ammo);
		}
		return ammo;
	}

	public override BaseItem Copy()
	{
		// MemberwiseClone shares the OnUnload subscribers and the Ammo reference, so the next step
		// replaces the shared Ammo reference with the result of Ammo.Copy().
		WeaponItem item = (WeaponItem)this.MemberwiseClone();
		if (Ammo != null)
		{
			item.Ammo = (AmmoItem)Ammo.Copy();
		}
		return item;
	}

	public int currentSlot = -1;
}
