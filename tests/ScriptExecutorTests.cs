using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScriptExecutorTests
{
    static void Frames(int n) // TEMP until the engine runtime runs Update
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
            foreach (var e in Object.FindObjectsOfType<ScriptExecutor>()) typeof(ScriptExecutor).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(e, null);
        }
    }

    [Fact]
    public void DrugScriptsHealOverTimeWaitIncludeAndSurviveSaving()
    {
        Engine.Reset();
        var player = new GameObject("Player");
        player.AddComponent<FPPlayerEventHandler>();
        var health = player.AddComponent<FPPlayerDamageHandler>();
        typeof(FPPlayerDamageHandler).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(health, null); // TEMP
        player.AddComponent<Player>();
        var executor = new GameObject("Scripts").AddComponent<ScriptExecutor>();
        var medkit = new TextAsset("{ amount=30:health; t=1:; }\nHeal(amount):t ;\nWait():2;\nHeal(amount):t;\n") { name = "medkit" };
        MachineTests.Set(executor, "scriptSources", new List<TextAsset> { medkit });
        health.SetCurrentHealth(10);

        executor.ExecuteScript("include:missing");
        executor.ExecuteScript("include: medkit");
        Frames(45);
        Assert.InRange(health.CurrentHealth, 39.5f, 41.5f);

        var json = JsonUtility.ToJson(executor, true);
        Object.Destroy(executor.gameObject);
        Frames(1);
        JsonUtility.FromJsonOverwrite(json, new GameObject("Scripts").AddComponent<ScriptExecutor>());
        Frames(60);
        Assert.InRange(health.CurrentHealth, 69.5f, 72.5f);
    }
}
