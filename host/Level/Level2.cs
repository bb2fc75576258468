// The second level: its ground, a box, a radio playing at random and the door back. The Application object and the
// Player with its HUD come from Level1 (DontDestroyOnLoad); the game reaches Level2 only through Level1 (a door, or a
// resume that starts there).
using UnityEngine;

namespace GameHost
{
    public static partial class Level
    {
        public static void Level2()
        {
            Ground(30f);
            Holder("Box", typeof(Box), new Vector3(3f, 0.5f, 0f), 1).Set("m_name", Build.Bundle("Box", "Ящик"));
            Radio(false);
            Door("DoorToLevel1", new Vector3(0f, 1f, -6f), false);
        }
    }
}
