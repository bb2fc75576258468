/*
 * Runs medkit-style scripts on a player built by hand and checks that healing is spread over time,
 * that waits and includes work, that a running script carries on after a JSON write and read, and
 * that decimals are read the same under a culture that uses a comma.
 */
using System.Collections.Generic;
using GameHost;
using UnityEngine;
using Xunit;

public class ScriptExecutorTests
{
    [Fact]
    public void DrugScriptsHealOverTimeWaitIncludeAndSurviveSaving()
    {
        Engine.Reset();
        var player = new GameObject("Player");
        player.AddComponent<FPPlayerEventHandler>();
        var health = player.AddComponent<FPPlayerDamageHandler>();
        player.AddComponent<Player>().enabled = false; // asked for as Player.Instance only
        var executor = new GameObject("Scripts").AddComponent<ScriptExecutor>();
        // From 10 health, the first Heal brings health to about 40, and the second, after the
        // wait, to about 70, as the two range checks expect.
        var medkit = new TextAsset("{ amount=30:health; t=1:; }\nHeal(amount):t ;\nWait():2;\nHeal(amount):t;\n") { name = "medkit" };
        executor.Set("scriptSources", new List<TextAsset> { medkit });
        health.SetCurrentHealth(10);

        // An include naming no known source comes first; the named medkit, with a space after the
        // colon, must still run.
        executor.ExecuteScript("include:missing");
        executor.ExecuteScript("include: medkit");
        Engine.Step(45);
        Assert.InRange(health.CurrentHealth, 39.5f, 41.5f);

        // The executor is written out, destroyed, and a new one overwritten from the JSON, so the
        // remaining healing must come from the restored state.
        var json = JsonUtility.ToJson(executor, true);
        Object.Destroy(executor.gameObject);
        Engine.Step(1);
        executor = new GameObject("Scripts").AddComponent<ScriptExecutor>();
        JsonUtility.FromJsonOverwrite(json, executor);
        Engine.Step(60);
        Assert.InRange(health.CurrentHealth, 69.5f, 72.5f);

        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // German culture uses a comma as its decimal mark, yet 2.5 must still heal between 2 and
        // 3; the old culture is put back before the check.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        var before = health.CurrentHealth;
        executor.ExecuteScript("{ }\nHeal(2.5):0.5;\n");
        Engine.Step(30);
        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        Assert.InRange(health.CurrentHealth - before, 2f, 3f);
    }
}
