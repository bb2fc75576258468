/*
 * Fills a window with an item's name, description, price and one line per stat. Show clears the
 * old lines and writes the text fields. AddPropertys then picks the stats by the item's exact
 * runtime type and clones the template line for each one. Each stat is labelled with the entry of
 * lineDescription found at its Id index. Close destroys the clones, hides the template and runs
 * the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using System;
using System.Collections.Generic;

public class ItemProperties : BaseUIWindow
{
	[System.Serializable]
	public class LineDescription
	{
		public LocalizedStringBundle text;
		public Sprite sprite;
	}
	[System.Serializable]
	public class CustomLineDescription : LineDescription
	{
		public string typeName;
	}
	[System.Serializable]
	public class Description
	{
		/// <summary>
		/// Each constant is an index into both Names and the inspector description array, so the
		/// array must be filled in this same order.
		/// </summary>
		public static class Id
		{
			public const int antiradin = 0;
			public const int energy = 1;
			public const int battery = 2;
			public const int heal = 3;
			public const int weight = 4;
			public const int armor = 5;
			public const int protectionChemical = 6;
			public const int protectionHeat = 7;
			public const int protectionPsycho = 8;
			public const int protectionRadiation = 9;
			public const int accuracy = 10;
			public const int comfort = 11;
			public const int damage = 12;
			public const int fireRate = 13;
			public const int ammoCapacity = 14;
			public const int caliber = 15;
			public const int food = 16;
			public const int water = 17;
			public const int slowdown = 18;
			public const int time = 19;
			public const int bleeding = 20;

			public static string[] Names = new string[]
			{
				"antiradin",
				"energy",
				"battery",
				"heal",
				"weight",
				"armor",
				"chemical",
				"heat",
				"psycho",
				"radiation",
				"accuracy",
				"comfort",
				"damage",
				"fire rate",
				"ammo capacity",
				"caliber",
				"food",
				"water",
				"slowdown",
				"time",
				"bleeding"
			};
			/// <summary>
			/// Returns the Id index for a feature name, or -1 if the name is not listed; "fire
			/// rate" gives 13.
			/// </summary>
			public static int GetByID( string name )
			{
                return Array.FindIndex(Names, x => x == name);
			}
		}

		[SerializeField] LineDescription[] description;

		public LineDescription Get( int index )
		{
			return description[ index ];
		}

		/// <summary>
		/// Returns null for an unknown name instead of throwing.
		/// </summary>
		public LineDescription GetByName( string name )
		{
			LineDescription result = null;
			int index = Array.FindIndex( Id.Names, x => x == name );
			if ( index != -1 )
				result = description[ index ];
			return result;
		}
	}

	[SerializeField] Button close;
	[SerializeField] ItemPropertiesLine line;
	[SerializeField] Text itemName, description, weight, price;
	[SerializeField] LocalizedStringBundle moneyString = new LocalizedStringBundle();
	[SerializeField] LocalizedStringBundle questItemString = new LocalizedStringBundle();
	[SerializeField] Description lineDescription;
	[SerializeField] List<CustomLineDescription> customDescriptions;
	[SerializeField] LocalizedStringBundle weightString = new LocalizedStringBundle();

	/// <summary>
	/// Cloned lines owned by this window; Clear destroys them.
	/// </summary>
	List<ItemPropertiesLine> lineHolder = new List<ItemPropertiesLine>();

	System.Action OnClickCallback;

	protected override void Awake()
	{
		base.Awake();
		close.onClick.AddListener( Close );
	}

	public void Show( BaseItem item, System.Action callback = null )
	{
		Clear();
		OnClickCallback = callback;

		itemName.text = LocalizationManager.GetLocalized( item.Name );
		weight.text = string.Format( weightString, item.TotalWeight );
		// Quest items show the quest text instead of a price.
		price.text = item.IsQuestItem ? questItemString : string.Format( moneyString, item.TotalPrice );
		string localizedDescription = LocalizationManager.GetLocalized( item.Description );
		if ( !string.IsNullOrEmpty( localizedDescription ) )
			description.text = localizedDescription;
		else
			description.text = string.Empty;

		AddPropertys( item );

		// Add weight info at the end
		line.Setup( lineDescription.Get( Description.Id.weight ), item.TotalWeight.ToString( "0.##" ) );
		line.transform.SetAsLastSibling();

		SetActive( true );
	}

	/// <summary>
	/// Clones the template under the same parent and records the clone so Clear can remove it.
	/// </summary>
	ItemPropertiesLine MakeLine()
	{
		var copy = Instantiate( line );
		copy.transform.SetParent( line.transform.parent, false );
		lineHolder.Add( copy );
		return copy;
	}

	void MakeLinesForKit( DrugItem kit )
	{
		var exec = FindObjectOfType<ScriptExecutor>();
		// The kit's HealPower is compiled as a script, and each variable becomes a line.
		ScriptExecutor.Script script = exec.CompileScript( kit.HealPower );
		List<ScriptExecutor.VariableData> variables = script.variables;
		if ( variables == null )
		{
			Debug.LogError( "Error while creating lines for " + kit.HealPower );
			return;
		}

		foreach (var variable in variables)
		{
			// A variable type is matched first against the standard names and then against the
			// custom descriptions by typeName; a type that matches neither gets no line.
			var lineDesc = lineDescription.GetByName( variable.type );
			if ( lineDesc == null )
				lineDesc = customDescriptions.Find( x => x.typeName == variable.type );
			if ( lineDesc != null )
				MakeLine().Setup( lineDesc, variable.value );
		}
	}

	void AddPropertys( BaseItem item )
	{
		// Exact type comparison means subclasses of these types show no stat lines, except under
		// the DrugItem branch, which also takes subclasses.
		var type = item.GetType();
		if ( type == typeof( ArmorItem ) )
		{
			ArmorItem armor = ( ArmorItem )item;
			MakeLine().Setup( lineDescription.Get( Description.Id.armor ), armor.Strength.ToString() );
			if ( armor.Features != null )
			{
				foreach ( var feature in armor.Features )
				{
					switch ( feature.Type )
					{
						case ArmorFeature.TYPE.Chemical:
							MakeLine().Setup( lineDescription.Get( Description.Id.protectionChemical ), feature.Power.ToString() );
							break;
						case ArmorFeature.TYPE.Heat:
							MakeLine().Setup( lineDescription.Get( Description.Id.protectionHeat ), feature.Power.ToString() );
							break;
						case ArmorFeature.TYPE.Psycho:
							MakeLine().Setup( lineDescription.Get( Description.Id.protectionPsycho ), feature.Power.ToString() );
							break;
						case ArmorFeature.TYPE.Radiation:
							MakeLine().Setup( lineDescription.Get( Description.Id.protectionRadiation ), feature.Power.ToString() );
							break;
						case ArmorFeature.TYPE.Slowdown:
							MakeLine().Setup( lineDescription.Get( Description.Id.slowdown ), feature.Power.ToString() );
							break;
					}
				}
			}
		}
		else if ( type == typeof( WeaponItem ) )
		{
			WeaponItem weapon = ( WeaponItem )item;
			MakeLine().Setup( lineDescription.Get( Description.Id.accuracy ), weapon.Accuracy.ToString() );
			MakeLine().Setup( lineDescription.Get( Description.Id.comfort ), weapon.Comfort.ToString() );
			MakeLine().Setup( lineDescription.Get( Description.Id.damage ), weapon.Damage.ToString() );
			MakeLine().Setup( lineDescription.Get( Description.Id.fireRate ), weapon.FireRate.ToString() );
			MakeLine().Setup( lineDescription.Get( Description.Id.ammoCapacity ), weapon.AmmoCount.ToString() );
			MakeLine().Setup( lineDescription.Get( Description.Id.caliber ), Config.GetAmmoName( weapon.Caliber ) );
		}
		else if ( type == typeof( AmmoItem ) )
		{
			AmmoItem ammo = ( AmmoItem )item;
			MakeLine().Setup( lineDescription.Get( Description.Id.caliber ), Config.GetAmmoName( ammo.Caliber ) );
		}
		else if ( type == typeof( AntiradinItem ) )
		{
			AntiradinItem antiradin = ( AntiradinItem )item;
			MakeLine().Setup( lineDescription.Get( Description.Id.antiradin ), antiradin.AntiRadiation.ToString() );
		}
		else if ( type == typeof( BatteryItem ) )
		{
			BatteryItem battery = ( BatteryItem )item;
			MakeLine().Setup( lineDescription.Get( Description.Id.battery ), battery.Capacity.ToString() );
		}
		else if ( type == typeof( DrugItem ) || type.IsSubclassOf( typeof( DrugItem ) ) )
		{
			DrugItem kit = ( DrugItem )item;
			MakeLinesForKit( kit );
			// Water and food items are DrugItems, so they get the script lines first and then one
			// extra line.
			if ( type == typeof( AquaItem ) )
			{
				AquaItem aqua = ( AquaItem )item;
				MakeLine().Setup( lineDescription.Get( Description.Id.water ), aqua.Calories.ToString() );
			}
			else if ( type == typeof( FoodItem ) )
			{
				FoodItem food = ( FoodItem )item;
				MakeLine().Setup( lineDescription.Get( Description.Id.food ), food.Calories.ToString() );
			}
		}
		else if ( type == typeof( EnergyItem ) )
		{
			EnergyItem energy = ( EnergyItem )item;
			MakeLine().Setup( lineDescription.Get( Description.Id.energy ), energy.Energy.ToString() );
		}
		else if ( type == typeof( SpecialItem ) )
		{
			SpecialItem special = ( SpecialItem )item;
			var info = special.Infos;
			for ( int i = 0; i < info.features.Count; i++ )
			{
				var feature = info.features[ i ];
				int index = Description.Id.GetByID( feature.featureName );
				// An unknown feature name stops the loop, and lines already made for earlier
				// features stay.
				if ( index == -1 )
				{
					Debug.LogError( "No feature with name " + feature.featureName );
					return;
				}
				MakeLine().Setup( lineDescription.Get( index ), feature.featureValue.ToString() );
			}
		}
	}

	public void Close()
	{
		Clear();

		line.Close();

		if ( OnClickCallback != null )
			OnClickCallback();

		SetActive( false );
	}

	/// <summary>
	/// Only the clones are destroyed; the template line is kept for reuse.
	/// </summary>
	public void Clear()
	{
		for ( int i = 0; i < lineHolder.Count; i++ )
			Destroy( lineHolder[ i ].gameObject );

		lineHolder.Clear();
	}
}
