// The scenes of the build, in build order, each built in code (what the editor's scene files hold).
using UnityEngine;

namespace GameHost
{
    public static class Scenes
    {
        public const string MainMenu = "MainMenu";
        public const string Level1 = "Level1";
        public const string Level2 = "Level2";

        public static void Register()
        {
            Engine.RegisterScene(MainMenu, GameHost.MainMenu.Build);
            Engine.RegisterScene(Level1, Level.Level1);
            Engine.RegisterScene(Level2, Level.Level2);
        }
    }
}
