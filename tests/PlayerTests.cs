/*
 * Plays the game and checks the player's survival systems, the radio and some scene helpers. Input
 * goes in as Game.Run commands, and time advances through frames, Game.Pass and Game.Until.
 * Results are read from the player's handlers and from HUD objects found by name. Tests that check
 * saving pass the folder from Game.Play back to it with "tap Resume".
 */
using System;
using System.Linq;
using System.Reflection;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Keeps r, g and b with alpha 1, so colour checks ignore the image's transparency.
    /// </summary>
    static Color Rgb(Color c) { return new Color(c.r, c.g, c.b); }

    // The item used as the inventory uses it (its icon raises OnUseItem).
    static void Use(UsedItem item)
    {
        var icon = new GameObject("Icon", typeof(IconItem)).GetComponent<IconItem>();
        // The icon is given a Count text child before Initialize binds the item to it.
        icon.Set("count", icon.gameObject.Text("Count", ""));
        icon.Initialize(item);
        item.UseItem();
    }

    [Fact]
    public void RunningDrainsEnergyToAPantAndRestRegainsIt()
    {
        Game.Play();
        var player = Player.Instance;
        Game.Run("move 0 1 0");
        Game.Run("tap Run");
        Game.Run("frames 30");
        // Thirty frames of running carry the player past z = 6 and spend energy down to 99%.
        Assert.True(player.transform.position.z > 6f);
        Assert.Equal("99%", Game.Text("Energy"));
        // The cheat sets the energy reduction to 1000, which empties energy within 30 frames.
        // Running stops and the pant sound plays.
        Game.Run("type Cheat energy 1000");
        Game.Run("frames 30");
        Assert.False(player.FPPlayer.Run.Active);
        Assert.True(AudioManager.Instance.isPlaying("pant"));
        var energy = Game.Text("Energy");
        // Sixty frames without movement must regain more than 9 points of energy.
        Game.Run("move 0 0 60");
        Assert.True(int.Parse(Game.Text("Energy").TrimEnd('%')) > int.Parse(energy.TrimEnd('%')) + 9);
    }

    [Fact]
    public void JumpLiftsThePlayer()
    {
        Game.Play();
        var player = Player.Instance;
        Game.Run("tap Jump");
        // Just after the jump the player is above 1.5; 30 frames later the player is back at
        // height 1, to two decimals.
        Assert.True(player.transform.position.y > 1.5f);
        Game.Run("frames 30");
        Assert.Equal(1f, player.transform.position.y, 2);
    }

    [Fact]
    public void FootstepsSoundOfTheSurface()
    {
        Game.Play();
        var player = Player.Instance;
        Game.Run("move 0 1 30");
        // The step clip tells the surface: concrete after 30 frames of walking, metal after 60
        // more.
        Assert.StartsWith("concrete step", player.AudioSource.clip.name);
        Game.Run("move 0 1 60");
        Assert.StartsWith("metal step", player.AudioSource.clip.name);
    }

    [Fact]
    public void FlashlightDrainsGoesOutAndABatteryRecharges()
    {
        var dir = Game.Play();
        var light = Game.Find<FlashLight>("Flashlight");
        Game.Run("key Flashlight");
        Assert.Equal(FlashLight.STATE.On, light.State);
        Assert.True(light.GetComponent<Light>().enabled);
        // Passing 101 moves the light into Blink. The test then waits up to 200 steps for it to go
        // out, with a toast asking for a battery.
        Game.Pass(101f);
        Assert.Equal(FlashLight.STATE.Blink, light.State);
        Game.Until(() => light.State == FlashLight.STATE.Off, 200);
        Assert.Equal(FlashLight.STATE.Off, light.State);
        Assert.Equal("The battery is flat: use a battery", Game.Text("Toast"));
        // Using a battery item directly recharges the light, so it switches on again.
        Use(new BatteryItem("Battery", "", 0.1f, 10f, new ItemSize(1, 1), "", "", 1, 100f, WearTypes.None, WearState.Inventory));
        Game.Run("key Flashlight");
        Assert.Equal(FlashLight.STATE.On, light.State);
        EventManager.Instance.SaveGame();

        // After resuming, the light must still be on with a charge above 98.
        Game.Play(dir, "tap Resume");
        light = Game.Find<FlashLight>("Flashlight");
        Assert.Equal(FlashLight.STATE.On, light.State);
        Assert.True(light.BatteryCharge > 98f);
    }

    [Fact]
    public void AKillZoneHurtsWithFlashAndArrowThenKills()
    {
        Game.Play();
        var player = Player.Instance;
        // Within 5 frames in the zone, health drops, the HP text shows the rounded health, and the
        // damage arrow is visible. The death window opens only later, waited for up to 300 steps,
        // with HP at 0%.
        Game.Run("walkto KillZone");
        Game.Run("frames 5");
        Assert.True(player.DamageHandler.CurrentHealth < 100f);
        Assert.Equal(Mathf.RoundToInt(player.DamageHandler.CurrentHealth) + "%", Game.Text("HP"));
        Assert.True(Engine.GetAlpha(Game.Find<Image>("Arrow")) > 0f);
        Assert.False(Game.Find<PopUpPlayerDie>("DeathWindow").isActive);
        Game.Until(() => Game.Find<PopUpPlayerDie>("DeathWindow").isActive, 300);
        Assert.True(player.FPPlayer.Dead.Active);
        Assert.Equal("0%", Game.Text("HP"));
        Assert.True(Game.Find<PopUpPlayerDie>("DeathWindow").isActive);
    }

    [Fact]
    public void HungerAndThirstGrowColourHurtAreLoweredAndSaved()
    {
        var dir = Game.Play();
        var player = Player.Instance;
        // After this much time hunger shows green, thirst shows yellow, and health has already
        // dropped.
        Game.Pass(253.5f, 0.5f);
        Assert.Equal(Color.green, Game.Find<Image>("Hunger").color);
        Assert.Equal(Color.yellow, Game.Find<Image>("Thirst").color);
        Assert.True(player.DamageHandler.CurrentHealth < 100f);
        Use(new AquaItem("Water", "", 0.5f, 5f, new ItemSize(1, 1), "", "", 1, "", 400f, WearTypes.None, WearState.Inventory));
        // Drinking removes the thirst icon.
        Assert.Null(GameObject.Find("Thirst"));
        var hunger = player.HungryHandler.HungryLevel.hungry;
        EventManager.Instance.SaveGame();

        Game.Play(dir, "tap Resume");
        player = Player.Instance;
        // The end of a reload after death, as the meters get it.
        var reloadEnd = (Action)typeof(EventManager).GetField("OnLevelReloadEnd", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(EventManager.Instance);
        // Only HungryHandler's subscriptions to the private reload-end event are invoked. Hunger
        // must then equal the saved value, compared with 0 decimals.
        foreach (var handler in reloadEnd.GetInvocationList().Where(d => d.Target is HungryHandler)) handler.DynamicInvoke();
        Assert.Equal(hunger, player.HungryHandler.HungryLevel.hungry, 0);
        Assert.Equal(Color.green, Game.Find<Image>("Hunger").color);
    }

    [Fact]
    public void DamageBleedsHurtsOverTimeAndStops()
    {
        Game.Play();
        var player = Player.Instance;
        Game.Run("key F10");
        // F10 starts bleeding, shown as a yellow icon. By the time the icon goes, within 150
        // steps, health is below 72, lower than the 73 to 75 that one F10 alone leaves.
        Assert.True(Game.Find<Image>("Bleeding").enabled);
        Assert.Equal(Color.yellow, Rgb(Game.Find<Image>("Bleeding").color));
        Game.Until(() => GameObject.Find("Bleeding") == null, 150);
        Assert.True(player.DamageHandler.CurrentHealth < 72f);
        Assert.Null(GameObject.Find("Bleeding"));
    }

    [Fact]
    public void RadiationAndToxicityRiseHurtAndAreLowered()
    {
        Game.Play();
        var player = Player.Instance;
        // An irradiating object at 20 per second for 60 frames, then 30 frames without it, leave
        // radiation above 40.
        var source = new GameObject("Detector", typeof(IrradiatePlayerFeature)).GetComponent<IrradiatePlayerFeature>().Set("amountPerSecond", 20f);
        Game.Run("frames 60");
        UnityEngine.Object.Destroy(source.gameObject);
        Game.Run("frames 30");
        var radiation = player.RadiationHandler.Level;
        Assert.True(radiation > 40f);
        Assert.True(player.DamageHandler.CurrentHealth < 100f);
        Use(new AntiradinItem("Antirad", "", 0.1f, 10f, new ItemSize(1, 1), "", "", 1, 30f, WearTypes.None, WearState.Inventory));
        // The antirad lowers radiation by exactly 30, to three decimals.
        Assert.Equal(radiation - 30f, player.RadiationHandler.Level, 3);
        // After eating the mushrooms, health keeps falling over the next 150 frames.
        Use(Game.Item<FoodItem>("Mushrooms"));
        var health = player.DamageHandler.CurrentHealth;
        Game.Run("frames 150");
        Assert.True(player.DamageHandler.CurrentHealth < health);
        // With radiation cleared and charcoal taken, health must hold steady over 30 frames once
        // 150 have passed.
        player.RadiationHandler.Deradiate(100f);
        Use(Game.Item<DrugItem>("charcoal"));
        Game.Run("frames 150");
        health = player.DamageHandler.CurrentHealth;
        Game.Run("frames 30");
        Assert.Equal(health, player.DamageHandler.CurrentHealth);
    }

    [Fact]
    public void AnOpenInventoryFreezesTheInput()
    {
        Game.Play();
        var player = Player.Instance;
        Game.Run("key Inventory");
        // With the inventory open, move, turn and jump leave the player at (0, 1, 0) facing 0
        // degrees. After it closes, the same move carries the player past z = 2.
        Assert.True(Inventory.Instance.isActive);
        Assert.True(player.FPController.StateEnabled("Freeze"));
        Game.Run("move 0 1 30");
        Game.Run("turn 90 0");
        Game.Run("tap Jump");
        Assert.Equal(0f, Vector3.Distance(Vector3.up, player.transform.position), 3);
        Assert.Equal(0f, player.transform.eulerAngles.y, 3);
        Game.Run("key Inventory");
        Assert.False(Inventory.Instance.isActive);
        Game.Run("move 0 1 30");
        Assert.True(player.transform.position.z > 2f);
    }

    [Fact]
    public void EnergyCheatAndSelfDamage()
    {
        Game.Play();
        var player = Player.Instance;
        Game.Run("type Cheat energy 5");
        // The reply appears in CheatReply, and the value is read from the player's private
        // energyHandler field.
        Assert.Equal("Energy reduce was set to 5", Game.Text("CheatReply"));
        Assert.Equal(5f, player.Get<EnergyHandler>("energyHandler").ReduceEnergySpeed);
        Game.Run("key F10");
        // One F10 leaves health between 73 and 75.
        Assert.InRange(player.DamageHandler.CurrentHealth, 73f, 75f);
    }

    [Fact]
    public void MusicPlayerPlaysSwitchesPausesAndGoesOn()
    {
        Game.Play();
        var radio = Game.Find<AudioSource>("Radio");
        // Play starts track 1, which moves to track 2 on its own within 90 frames. Next plays a
        // click and then track 3 after 25 frames; Previous goes back to track 2.
        Game.Run("tap RadioPlay");
        Assert.Equal("track 1", radio.clip.name);
        Game.Run("frames 90");
        Assert.Equal("track 2", radio.clip.name);
        Game.Run("tap RadioNext");
        Assert.Equal("click", radio.clip.name);
        Game.Run("frames 25");
        Assert.Equal("track 3", radio.clip.name);
        Game.Run("tap RadioPrevious");
        Game.Run("frames 25");
        Assert.Equal("track 2", radio.clip.name);
        Game.Run("tap RadioPause");
        Assert.False(radio.isPlaying);
        Game.Run("tap RadioPlay");
        Assert.True(radio.isPlaying);
        Game.Run("tap RadioStop");
        Assert.False(radio.isPlaying);
        // The radio is looked up again after the level change. Four Next presses there must not
        // give the order 1, 2, 3, 1.
        Game.Use("DoorToLevel2");
        Game.Run("frames 30");
        radio = Game.Find<AudioSource>("Radio");
        var heard = Enumerable.Range(0, 4).Select(i => { Game.Run("tap RadioNext"); Game.Run("frames 25"); return radio.clip.name; }).ToList();
        Assert.NotEqual(new[] { "track 1", "track 2", "track 3", "track 1" }, heard);
    }

    [Fact]
    public void AmbientZoneFanAndParticleHelpers()
    {
        Game.Play();
        // The swamp sounds stay silent until the player walks into the swamp.
        var swamp = GameObject.Find("Swamp").GetComponentsInChildren<AudioSource>();
        var fan = GameObject.Find("Fan").transform;
        var view = GameObject.Find("ViewCamera").transform;
        var viewStart = view.position;
        Game.Run("frames 60");
        Assert.DoesNotContain(swamp, s => s.isPlaying);
        // The view camera moves but keeps its distance to the fan. In 10 steps the fan turns 60
        // degrees, wrapped into 0 to 360 by Repeat.
        Assert.Equal(Vector3.Distance(viewStart, fan.position), Vector3.Distance(view.position, fan.position), 3);
        Assert.NotEqual(viewStart, view.position);
        var angle = fan.eulerAngles.z;
        Engine.Step(10);
        Assert.Equal(Mathf.Repeat(angle + 60f, 360f), fan.eulerAngles.z, 1);
        // The sparks neither play nor translate, and the smoke's yaw is not 0.
        Assert.False(Game.Find<ParticleSystem>("Sparks").isPlaying);
        Assert.False(Game.Find<CFX_Demo_Translate>("Sparks").enabled);
        Assert.NotEqual(0f, GameObject.Find("Smoke").transform.eulerAngles.y);
        Game.Run("walkto Swamp");
        Game.Run("frames 60");
        Assert.Contains(swamp, s => s.isPlaying);
    }
}
