using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameHost;
using QuestSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The program as the tests drive it: a data folder, the main menu, the level, typed commands.
static class Game
{
    public static string NewFolder() { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName; }

    // The main menu, as Program.Start opens it on the data folder `dir` in a new process; `setup` runs before it.
    public static string Start(string dir = null, Action setup = null)
    {
        dir = dir ?? NewFolder();
        Engine.Reset();
        ClearStatics();
        if (setup != null) setup();
        Program.Start(dir, Path.Combine(dir, "app"));
        Engine.Step(2);
        return dir;
    }

    // Level1 entered from the main menu by `command` (New Game, or Resume on a saved `dir`).
    public static string Play(string dir = null, string command = "tap NewGame", int frames = 30)
    {
        dir = Start(dir);
        Commands.Run(command);
        Engine.Step(frames);
        return dir;
    }

    // Engine.Reset calls no OnDisable and keeps the game's statics: their events would still call the last
    // test's objects, their caches (quests, tags, the loaded save) hold its state. A new process has neither.
    static void ClearStatics()
    {
        foreach (var hub in new object[] { EventManager.Instance, SceneLoadManager.Instance, typeof(Window), typeof(Inventory), typeof(Workbench),
            typeof(Localization.LocalizationManager), typeof(QuestHolderSerializedData), typeof(Tag), typeof(PlayerSaveManager) })
        {
            var type = hub as Type;
            foreach (var f in (type ?? hub.GetType()).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | (type == null ? BindingFlags.Instance : 0)))
            {
                var owner = f.IsStatic ? null : hub;
                var value = f.GetValue(owner);
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) || value is QuestStateMachine[] || value is Dictionary<string, object>) f.SetValue(owner, null);
                else if (value is UnityEventBase) ((UnityEventBase)value).RemoveAllListeners();
                else if (f.IsStatic && value is IDictionary) ((IDictionary)value).Clear();
            }
        }
    }

    // Typed commands, one a line; false when the program ended.
    public static bool Run(params string[] lines) { return lines.Aggregate(true, (on, line) => Commands.Run(line)); }

    // Walks up to it, looks at it and presses the look button.
    public static void Use(string name) { Run("walkto " + name, "face " + name, "tap Look"); }

    // Frames until `done` holds, at most `frames`: the frames after it would decide nothing.
    public static void Until(Func<bool> done, int frames) { for (int i = 0; i < frames && !done(); i++) Engine.Frame(); }

    // Game time going on in coarse steps, for the long drains whose rules go by Time.deltaTime (physics too).
    public static void Pass(float seconds, float step = 0.5f)
    {
        Engine.FrameTime = Time.fixedDeltaTime = step;
        Engine.Step((int)Math.Ceiling(seconds / step - 1e-4f));
        Engine.FrameTime = 1f / 30f;
        Time.fixedDeltaTime = 0.02f;
    }

    public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    public static string Text(string name) { return Find<Text>(name).text; }

    // A window or panel shown by its CanvasGroup.
    public static bool Shown(string name) { return Find<CanvasGroup>(name).alpha == 1f; }

    // A catalogue item (the first of its kind whose name has `name`), a stack of `count`.
    public static T Item<T>(string name = "", int count = 1) where T : BaseItem
    {
        BaseItem item = SQLite.Instance.GetAllItems().First(i => i is T && i.Name.Contains(name));
        return (T)(item is StackableItem ? ((StackableItem)item).Copy(count) : item);
    }
}
