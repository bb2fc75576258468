// The example program: sets the application paths, opens the main menu and turns typed lines into input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int i = Array.IndexOf(args, "--data");
            string data = i >= 0 && i + 1 < args.Length ? args[i + 1]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-host");
            Console.WriteLine("Data folder: " + Path.GetFullPath(data));
            Start(Path.GetFullPath(data), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app"));
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
            if (Engine.QuitRequested) Console.WriteLine("The game quit.");
            return 0;
        }

        // The device: persistent data in `data`, the installed package in `app`; then the first scene.
        public static void Start(string data, string app)
        {
            Engine.SetPaths(data, app, Path.Combine(app, "assets"));
            Engine.SetScreenSize(1920, 1080);
            PrepareApp(app);
            Scenes.Register();
            SceneManager.LoadScene(Scenes.MainMenu);
            Engine.Frame();
        }

        // What the package holds: <app>/assets (Data.db, read as jar:file://<app>!/assets/...) and what the game loads by path.
        static void PrepareApp(string app)
        {
            ItemsData.BuildDatabase(app);
            ItemsData.RegisterPrefabs();
            Level.Assets();
        }
    }
}
