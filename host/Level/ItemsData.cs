// The item database the package ships (built from src/StreamingAssets/Data.sql) and blank prefabs for the paths its rows name.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static class ItemsData
    {
        static string DatabasePath(string dataPath) { return Path.Combine(dataPath, "assets", "Data.db"); }

        // <dataPath>/assets/Data.db, which ItemDatabase reads as jar:file://<dataPath>!/assets/Data.db; the same SQL gives the same bytes.
        // Built in a file of its own and moved into place, so programs started at the same moment never see a half-built one.
        public static void BuildDatabase(string dataPath)
        {
            string path = DatabasePath(dataPath), built = path + "." + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The program runs from its build folder inside the project.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "StreamingAssets", "Data.sql"))) dir = dir.Parent;
            string sql = File.ReadAllText(Path.Combine(dir.FullName, "src", "StreamingAssets", "Data.sql"));
            using (var connection = new SqliteConnection("URI=file:" + built))
            using (var command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
            if (File.Exists(path)) File.Replace(built, path, null);
            else File.Move(built, path);
        }

        // The catalogue's icon, pick-up and model paths of the built database, registered for ObjectManager.GetObject.
        public static void RegisterPrefabs()
        {
            using (var connection = new SqliteConnection("URI=file:" + DatabasePath(Application.dataPath)))
            {
                connection.Open();
                var tables = new List<string>();
                using (var command = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND sql LIKE '%IconPath%' AND name NOT LIKE 'Saved%'", connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read()) tables.Add(reader.GetString(0));
                foreach (var table in tables)
                    using (var command = new SqliteCommand("SELECT * FROM " + table, connection))
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                string column = reader.GetName(i);
                                if (column == "IconPath") Register(reader.GetString(i), Icon);
                                else if (column == "PickUpPath") Register(reader.GetString(i), PickUp);
                                else if (column == "ModelPath" || column == "PrefabPath") Register(reader.GetString(i), go => { });
                            }
            }
        }

        static void Register(string path, Action<GameObject> build)
        {
            var prefab = Engine.CreatePrefab(Path.GetFileNameWithoutExtension(path));
            build(prefab);
            Engine.RegisterResource(Path.ChangeExtension(path, null), prefab);
        }

        static void Icon(GameObject go)
        {
            go.AddComponent<RectTransform>();
            go.AddComponent<Image>().sprite = Build.Sprite(go.name);
            go.AddComponent<IconItem>().Set("count", go.Text("Count", ""));
        }

        static void PickUp(GameObject go)
        {
            go.AddComponent<BoxCollider>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<PickUpItem>();
        }
    }
}
