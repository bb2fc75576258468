// The game levels: one method per area, each in its own file here (Core.cs, ...).
namespace GameHost
{
    public static partial class Level
    {
        // Roots wake in the order they are made: the Player's before anything that asks Player.Instance as it wakes.
        public static void Level1()
        {
            Core();
            var player = Player();
            Hud(player);
            Npcs(player);
            World();
            Items();
            Weapons(player);
            Saving();
        }
    }
}
