using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    // A new game in the host's Level1, on the data folder `dir`; returns the player.
    static Player Open(string dir = null, string start = "tap NewGame")
    {
        dir = dir ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Engine.Reset();
        // Engine.Reset calls no OnDisable: the game's static hubs would still call the old objects.
        Localization.LocalizationManager.OnLanguageChanged.RemoveAllListeners();
        foreach (var hub in new object[] { EventManager.Instance, SceneLoadManager.Instance, typeof(Window), typeof(Inventory) })
            foreach (var f in (hub as Type ?? hub.GetType()).GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(f.IsStatic ? null : hub, null);
        Program.Start(dir, Path.Combine(dir, "app"));
        Engine.Step(2);
        Commands.Run(start);
        Engine.Step(30);
        return UnityEngine.Object.FindObjectOfType<Player>();
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static Color Rgb(Color c) { return new Color(c.r, c.g, c.b); }
    static bool Shown(string name) { var go = GameObject.Find(name); return go != null && go.GetComponent<Graphic>().enabled; }

    // The item used as the inventory uses it (its icon raises OnUseItem).
    static void Use(UsedItem item)
    {
        var icon = new GameObject("Icon", typeof(IconItem)).GetComponent<IconItem>();
        icon.Set("count", icon.gameObject.Text("Count", ""));
        icon.Initialize(item);
        item.UseItem();
    }

    [Fact]
    public void J15_RunningDrainsEnergyToAPantAndRestRegainsIt()
    {
        var player = Open();
        Commands.Run("move 0 1 0");
        Commands.Run("tap Run");
        Commands.Run("frames 30");
        Assert.True(player.transform.position.z > 6f);
        Assert.Equal("99%", Text("Energy"));
        Commands.Run("type Cheat energy 1000");
        Commands.Run("frames 30");
        Assert.False(player.FPPlayer.Run.Active);
        Assert.True(AudioManager.Instance.isPlaying("pant"));
        var energy = Text("Energy");
        Commands.Run("move 0 0 60");
        Assert.True(int.Parse(Text("Energy").TrimEnd('%')) > int.Parse(energy.TrimEnd('%')) + 9);
    }

    [Fact]
    public void J17_JumpLiftsThePlayer()
    {
        var player = Open();
        Commands.Run("tap Jump");
        Assert.True(player.transform.position.y > 1.5f);
        Commands.Run("frames 30");
        Assert.Equal(1f, player.transform.position.y, 2);
    }

    [Fact]
    public void J18_FootstepsSoundOfTheSurface()
    {
        var player = Open();
        Commands.Run("move 0 1 30");
        Assert.StartsWith("concrete step", player.AudioSource.clip.name);
        Commands.Run("move 0 1 60");
        Assert.StartsWith("metal step", player.AudioSource.clip.name);
    }

    [Fact]
    public void J20_FlashlightDrainsGoesOutAndABatteryRecharges()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Open(dir);
        var light = GameObject.Find("Flashlight").GetComponent<FlashLight>();
        Commands.Run("key Flashlight");
        Assert.Equal(FlashLight.STATE.On, light.State);
        Assert.True(light.GetComponent<Light>().enabled);
        Commands.Run("frames 3000");
        Assert.Equal(FlashLight.STATE.Blink, light.State);
        Commands.Run("frames 200");
        Assert.Equal(FlashLight.STATE.Off, light.State);
        Assert.Equal("The battery is flat: use a battery", Text("Toast"));
        Use(new BatteryItem("Battery", "", 0.1f, 10f, new ItemSize(1, 1), "", "", 1, 100f, WearTypes.None, WearState.Inventory));
        Commands.Run("key Flashlight");
        Assert.Equal(FlashLight.STATE.On, light.State);
        EventManager.Instance.SaveGame();

        Open(dir, "tap Resume");
        light = GameObject.Find("Flashlight").GetComponent<FlashLight>();
        Assert.Equal(FlashLight.STATE.On, light.State);
        Assert.True(light.BatteryCharge > 98f);
    }

    [Fact]
    public void J21_AKillZoneHurtsWithFlashAndArrowThenKills()
    {
        var player = Open();
        Commands.Run("walkto KillZone");
        Commands.Run("frames 5");
        Assert.True(player.DamageHandler.CurrentHealth < 100f);
        Assert.Equal(Mathf.RoundToInt(player.DamageHandler.CurrentHealth) + "%", Text("HP"));
        Assert.True(Engine.GetAlpha(GameObject.Find("Arrow").GetComponent<Image>()) > 0f);
        Assert.False(GameObject.Find("DeathWindow").GetComponent<PopUpPlayerDie>().isActive);
        Commands.Run("frames 300");
        Assert.True(player.FPPlayer.Dead.Active);
        Assert.Equal("0%", Text("HP"));
        Assert.True(GameObject.Find("DeathWindow").GetComponent<PopUpPlayerDie>().isActive);
    }

    [Fact]
    public void J22_HungerAndThirstGrowColourHurtAreLoweredAndSaved()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        var player = Open(dir);
        Commands.Run("frames 7600");
        Assert.Equal(Color.green, GameObject.Find("Hunger").GetComponent<Image>().color);
        Assert.Equal(Color.yellow, GameObject.Find("Thirst").GetComponent<Image>().color);
        Assert.True(player.DamageHandler.CurrentHealth < 100f);
        Use(new AquaItem("Water", "", 0.5f, 5f, new ItemSize(1, 1), "", "", 1, "", 400f, WearTypes.None, WearState.Inventory));
        Assert.Null(GameObject.Find("Thirst"));
        var hunger = player.HungryHandler.HungryLevel.hungry;
        EventManager.Instance.SaveGame();

        player = Open(dir, "tap Resume");
        // The end of a reload after death, as the meters get it.
        var reloadEnd = (Action)typeof(EventManager).GetField("OnLevelReloadEnd", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(EventManager.Instance);
        foreach (var handler in reloadEnd.GetInvocationList().Where(d => d.Target is HungryHandler)) handler.DynamicInvoke();
        Assert.Equal(hunger, player.HungryHandler.HungryLevel.hungry, 0);
        Assert.Equal(Color.green, GameObject.Find("Hunger").GetComponent<Image>().color);
    }

    [Fact]
    public void J23_DamageBleedsHurtsOverTimeAndStops()
    {
        var player = Open();
        Commands.Run("key F10");
        Assert.True(Shown("Bleeding"));
        Assert.Equal(Color.yellow, Rgb(GameObject.Find("Bleeding").GetComponent<Image>().color));
        Commands.Run("frames 150");
        Assert.True(player.DamageHandler.CurrentHealth < 72f);
        Assert.Null(GameObject.Find("Bleeding"));
    }

    [Fact]
    public void J24_RadiationAndToxicityRiseHurtAndAreLowered()
    {
        var player = Open();
        var source = new GameObject("Detector", typeof(IrradiatePlayerFeature)).GetComponent<IrradiatePlayerFeature>().Set("amountPerSecond", 20f);
        Commands.Run("frames 60");
        UnityEngine.Object.Destroy(source.gameObject);
        Commands.Run("frames 30");
        var radiation = player.RadiationHandler.Level;
        Assert.True(radiation > 40f);
        Assert.True(player.DamageHandler.CurrentHealth < 100f);
        Use(new AntiradinItem("Antirad", "", 0.1f, 10f, new ItemSize(1, 1), "", "", 1, 30f, WearTypes.None, WearState.Inventory));
        Assert.Equal(radiation - 30f, player.RadiationHandler.Level, 3);
        player.ToxicityHandler.AddToxicity(50f);
        var health = player.DamageHandler.CurrentHealth;
        Commands.Run("frames 30");
        Assert.True(player.DamageHandler.CurrentHealth < health);
        player.RadiationHandler.Deradiate(100f);
        player.ToxicityHandler.Detoxicate(100f);
        health = player.DamageHandler.CurrentHealth;
        Commands.Run("frames 30");
        Assert.Equal(health, player.DamageHandler.CurrentHealth);
    }

    [Fact]
    public void J25_AnOpenInventoryFreezesTheInput()
    {
        var player = Open();
        Commands.Run("key Inventory");
        Assert.True(Inventory.Instance.isActive);
        Assert.True(player.FPController.StateEnabled("Freeze"));
        Commands.Run("move 0 1 30");
        Commands.Run("turn 90 0");
        Commands.Run("tap Jump");
        Assert.Equal(0f, Vector3.Distance(Vector3.up, player.transform.position), 3);
        Assert.Equal(0f, player.transform.eulerAngles.y, 3);
        Commands.Run("key Inventory");
        Assert.False(Inventory.Instance.isActive);
        Commands.Run("move 0 1 30");
        Assert.True(player.transform.position.z > 2f);
    }

    [Fact]
    public void J26_EnergyCheatAndSelfDamage()
    {
        var player = Open();
        Commands.Run("type Cheat energy 5");
        Assert.Equal("Energy reduce was set to 5", Text("CheatReply"));
        Assert.Equal(5f, player.Get<EnergyHandler>("energyHandler").ReduceEnergySpeed);
        Commands.Run("key F10");
        Assert.InRange(player.DamageHandler.CurrentHealth, 73f, 75f);
    }

    [Fact]
    public void J55_MusicPlayerPlaysSwitchesPausesAndGoesOn()
    {
        Open();
        var radio = GameObject.Find("Radio").GetComponent<AudioSource>();
        Commands.Run("tap RadioPlay");
        Assert.Equal("track 1", radio.clip.name);
        Commands.Run("frames 90");
        Assert.Equal("track 2", radio.clip.name);
        Commands.Run("tap RadioNext");
        Assert.Equal("click", radio.clip.name);
        Commands.Run("frames 25");
        Assert.Equal("track 3", radio.clip.name);
        Commands.Run("tap RadioPrevious");
        Commands.Run("frames 25");
        Assert.Equal("track 2", radio.clip.name);
        Commands.Run("tap RadioPause");
        Assert.False(radio.isPlaying);
        Commands.Run("tap RadioPlay");
        Assert.True(radio.isPlaying);
        Commands.Run("tap RadioStop");
        Assert.False(radio.isPlaying);
        radio.GetComponent<SoundPlayer>().Set("randomOrder", true);
        var heard = Enumerable.Range(0, 4).Select(i => { Commands.Run("tap RadioNext"); Commands.Run("frames 25"); return radio.clip.name; }).ToList();
        Assert.NotEqual(new[] { "track 3", "track 1", "track 2", "track 3" }, heard);
    }

    [Fact]
    public void J56_AmbientZoneFanAndParticleHelpers()
    {
        Open();
        var swamp = GameObject.Find("Swamp").GetComponentsInChildren<AudioSource>();
        var fan = GameObject.Find("Fan").transform;
        var view = GameObject.Find("ViewCamera").transform;
        var viewStart = view.position;
        Commands.Run("frames 60");
        Assert.DoesNotContain(swamp, s => s.isPlaying);
        Assert.Equal(Vector3.Distance(viewStart, fan.position), Vector3.Distance(view.position, fan.position), 3);
        Assert.NotEqual(viewStart, view.position);
        var angle = fan.eulerAngles.z;
        Engine.Step(10);
        Assert.Equal(Mathf.Repeat(angle + 60f, 360f), fan.eulerAngles.z, 1);
        Assert.False(GameObject.Find("Sparks").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(GameObject.Find("Sparks").GetComponent<CFX_Demo_Translate>().enabled);
        Assert.NotEqual(0f, GameObject.Find("Smoke").transform.eulerAngles.y);
        Commands.Run("walkto Swamp");
        Commands.Run("frames 60");
        Assert.Contains(swamp, s => s.isPlaying);
    }
}
