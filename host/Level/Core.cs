// The persistent object: ApplicationManager, ItemDatabase and AudioManager with its sound table.
using UnityEngine;

namespace GameHost
{
    public static partial class Level
    {
        // Keys the game plays (the use sound of an item is keyed by its type name).
        static readonly string[] Sounds =
        {
            "pickUpItem", "dropItem", "openInventory", "closeInventory", "onBuyClick", "onSellClick", "wearItem", "removeItem",
            "onWearHelmet", "onRemoveHelmet", "onWearBodyArmor", "onRemoveBodyArmor", "onWearBoots", "onRemoveBoots",
            "jump", "pant", "zoom", "flashLightSwitch",
            "DrugItem", "FoodItem", "AquaItem", "EnergyItem", "BatteryItem", "AntiradinItem",
        };

        // Made once: it lives on across loads (DontDestroyOnLoad), as if it came from the first level opened.
        static void Core()
        {
            if (Object.FindObjectOfType<ApplicationManager>() != null) return;
            var app = Build.Root("Application", typeof(ApplicationManager), typeof(ItemDatabase));
            var table = new System.Collections.Generic.List<AudioManager.Sound>();
            foreach (var key in Sounds) table.Add(new AudioManager.Sound { key = key, clip = Build.Clip(key) });
            app.AddComponent<AudioManager>().Set("sounds", table);
        }
    }
}
