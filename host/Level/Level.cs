// The game levels: one method per area, each in its own file here (Core.cs, ...), and the assets they load.
using UnityEngine;

namespace GameHost
{
    public static partial class Level
    {
        // What the game loads by path: weapon models, special items, the trader's dialogue and quest.
        public static void Assets()
        {
            WeaponPrefabs();
            SpecialItemPrefabs();
            DialogueAssets();
        }

        // Roots wake in the order they are made: the Player's before anything that asks Player.Instance as it wakes.
        // The Application object and the Player keep themselves across loads (DontDestroyOnLoad): they are made once,
        // as if they came from the first level opened.
        public static void Level1()
        {
            if (Object.FindObjectOfType<ApplicationManager>() == null) Core();
            if (Object.FindObjectOfType<Player>() == null) Player();
            Npcs();
            World();
            Items();
            Weapons();
            Saving();
        }
    }
}
