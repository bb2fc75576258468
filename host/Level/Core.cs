// The persistent object: ApplicationManager, ItemDatabase and AudioManager with its sound table.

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

        static void Core()
        {
            var app = Build.Root("Application", typeof(ApplicationManager), typeof(ItemDatabase));
            var table = new System.Collections.Generic.List<AudioManager.Sound>();
            foreach (var key in Sounds) table.Add(new AudioManager.Sound { key = key, clip = Build.Clip(key) });
            app.AddComponent<AudioManager>().Set("sounds", table);
        }
    }
}
