/*
 * Plays the level with weapons handed in through the inventory and checks switching, hiding,
 * firing, reloading, zoom, binoculars, looting and explosives. Give sends a catalogue item through
 * the pick-up event, and Wear and Armed build on it by tapping through the inventory and the
 * reload button. Screen captures the host's text dump of the screen by redirecting Console.Out for
 * one command. Most checks search that text or read HUD objects by path.
 */
using System;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class WeaponsTests
{
    // A catalogue item picked up, as a pick-up hands it to the inventory.
    static T Give<T>(string name, int count = 1) where T : BaseItem
    {
        // Count sets the stack size, so Give with "5.45" and 30 hands over 30 rounds.
        var item = Game.Item<T>(name, count);
        EventManager.Instance.PickUp(item);
        return item;
    }

    // Worn from the inventory: its icon, then Wear in the pop-up.
    static WeaponItem Wear(string name)
    {
        var item = Give<WeaponItem>(name);
        // The icon button's name is the icon file name plus "(Clone)"; the last Inventory tap
        // closes the window.
        Game.Run("tap Inventory", "tap Items/" + Path.GetFileNameWithoutExtension(item.IconPath) + "(Clone)", "tap Wear", "tap Inventory");
        return item;
    }

    // A weapon worn and loaded from the rounds given.
    static WeaponItem Armed(string weapon, string ammo, int count)
    {
        var item = Wear(weapon);
        Give<AmmoItem>(ammo, count);
        // The frames before and after Reload let the weapon come out and the reload finish.
        Game.Run("frames 10", "tap Reload", "frames 70");
        return item;
    }

    static string Screen()
    {
        // Console.Out is swapped only for the screen command and put back before the text is
        // returned.
        var old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        Game.Run("screen");
        Console.SetOut(old);
        return text.ToString();
    }

    /// <summary>
    /// The enemy's health bar fill, read as a fraction of full health.
    /// </summary>
    static float EnemyHealth { get { return Game.Find<Image>("Enemy/EnemyHealth/Health").fillAmount; } }

    [Fact]
    public void WeaponsAreSwitchedAndHidden()
    {
        Game.Play();
        Wear("Makarov");
        Wear("AK-74");
        // With both worn, the pistol is in hand first; NextWeapon moves to the rifle and
        // deactivates the pistol.
        var pistol = Player.Instance.UsedWeapon;
        Assert.IsType<Pistol>(pistol);
        Assert.Equal("Pistol", Game.Find<Image>("Player/HUD/Weapon/WeaponSkin").sprite.name);
        Game.Run("tap NextWeapon");
        Engine.Step(20);
        Assert.IsType<AssaultRifle>(Player.Instance.UsedWeapon);
        Assert.False(pistol.gameObject.activeSelf);
        Assert.Contains("icons: walk, bag, AssaultRifle, AssaultRifle crosshair", Screen());
        // Hiding darkens the weapon icon and removes the Fire button; hiding again brings it back.
        Game.Run("tap HideWeapon");
        Engine.Step(20);
        Assert.True(Player.Instance.UsedWeapon.InHideState);
        Assert.Contains("AssaultRifle (black), crosshair", Screen());
        Assert.Null(GameObject.Find("Player/HUD/Weapon/Fire"));
        Game.Run("tap HideWeapon");
        Assert.True(GameObject.Find("Player/HUD/Weapon/Fire").activeSelf);
        Game.Run("key 2");
        Engine.Step(20);
        Assert.Same(pistol, Player.Instance.UsedWeapon);
        Assert.Contains("icons: walk, bag, Pistol, Pistol crosshair", Screen());
        // Taking both weapons off leaves none in hand, a disabled skin image and no Fire button.
        Game.Run("tap Inventory", "tap Weapon1/Pistol(Clone)", "tap TakeOff", "tap Weapon2/AssaultRifle(Clone)", "tap TakeOff", "tap Inventory");
        Assert.Null(Player.Instance.UsedWeapon);
        Assert.False(Game.Find<Image>("Player/HUD/Weapon/WeaponSkin").enabled);
        Assert.Null(GameObject.Find("Player/HUD/Weapon/Fire"));
    }

    [Fact]
    public void FireHitsTheEnemyUntilTheMagazineIsEmpty()
    {
        Game.Play();
        var rifle = Armed("AK-74", "5.45", 30);
        Game.Run("face Enemy");
        var weapon = Player.Instance.UsedWeapon;
        // Holding Fire keeps the rifle shooting; the muzzle light is sampled over six frames
        // because it is lit only on some of them.
        Game.Run("hold Fire");
        Assert.True(EnemyHealth < 1f);
        Assert.NotNull(GameObject.Find("Shell(Clone)"));
        Assert.Contains(true, Enumerable.Range(0, 6).Select(i => { Engine.Frame(); return weapon.GetComponentInChildren<Light>().enabled; }).ToList());
        // 90 more frames empty the 30-round magazine and kill the enemy.
        Engine.Step(90);
        Assert.Equal(0, rifle.Ammo.Count);
        Assert.True(Object.FindObjectOfType<Enemy>().Dead);
        Game.Run("release Fire");
        Assert.Contains("Ammo: Ammo / 0/0", Screen());
        // A tap on the empty rifle plays its empty sound as a one-shot.
        Game.Run("tap Fire");
        Assert.Contains("AssaultRifle empty", Engine.GetOneShots(weapon.GetComponent<AudioSource>()).Select(c => c.name));
    }

    [Fact]
    public void SemiAutomaticFiresOncePerPress()
    {
        Game.Play();
        var pistol = Armed("Makarov", "9x18", 8);
        // Holding Fire for 30 frames on the pistol spends one round; only a new press spends the
        // next.
        Game.Run("hold Fire");
        Engine.Step(30);
        Game.Run("release Fire");
        Assert.Equal(7, pistol.Ammo.Count);
        Game.Run("tap Fire");
        Assert.Equal(6, pistol.Ammo.Count);
    }

    [Fact]
    public void ReloadTakesTheInventorysRoundsShotgunShellByShell()
    {
        Game.Play();
        var shotgun = Wear("shotgun");
        var shells = Give<AmmoItem>("12x70", 3);
        // The shotgun loads shell by shell: one right after Reload and a second 15 frames later,
        // leaving 1 of the 3 in the inventory, shown as loaded/in inventory.
        Game.Run("frames 10", "tap Reload");
        Assert.Equal(1, shotgun.Ammo.Count);
        Engine.Step(15);
        Assert.Equal(2, shotgun.Ammo.Count);
        Assert.Equal(1, shells.Count);
        Assert.Contains("Ammo: Ammo / 2/1", Screen());

        var rifle = Wear("AK-74");
        var rounds = Give<AmmoItem>("5.45", 20);
        // The rifle takes all 20 rounds in one reload, emptying the stack.
        Game.Run("tap NextWeapon", "frames 10", "tap Reload", "frames 60");
        Assert.Equal(20, rifle.Ammo.Count);
        Assert.Equal(0, rounds.Count);
    }

    [Fact]
    public void SniperScopeZoomsInStepsAndTheReflexSightShows()
    {
        Game.Play();
        Armed("SVD", "7.62", 10);
        var camera = Player.Instance.FPCamera;
        // Each zoom step moves the camera by -5: the first zoom gives -5, x3 gives -15, one scroll
        // down steps back to -10, and zooming off returns to 0.
        Game.Run("tap Zoom");
        Assert.True(Player.Instance.UsedWeapon.ZoomOn);
        Assert.Contains("sniper scope", Screen());
        Assert.Equal(-5f, camera.ZoomOffset);
        Game.Run("tap ZoomX3");
        Assert.Equal(-15f, camera.ZoomOffset);
        Engine.SetAxis("Mouse ScrollWheel", -0.1f);
        Engine.Frame();
        Engine.SetAxis("Mouse ScrollWheel", 0f);
        Assert.Equal(-10f, camera.ZoomOffset);
        Game.Run("tap Zoom");
        Assert.False(Player.Instance.UsedWeapon.ZoomOn);
        Assert.DoesNotContain("sniper scope", Screen());
        Assert.Equal(0f, camera.ZoomOffset);
        // The pistol taken while the scope comes up: the pistol's zoom ends the scope and the controls come back.
        Wear("Makarov");
        // The click is invoked directly and only 2 frames pass, so the switch comes while the
        // scope is still coming up.
        Game.Find<Button>("Zoom").onClick.Invoke();
        Engine.Step(2);
        Game.Run("tap NextWeapon", "frames 30", "tap Zoom", "tap Zoom");
        var screen = Screen();
        Assert.DoesNotContain("sniper scope", screen);
        Assert.Contains("Jump", screen);

        Wear("AK-74");
        Game.Run("tap NextWeapon");
        Engine.Step(20);
        Game.Run("tap Zoom");
        // The rifle's zoom shows the reflex sight, not the scope.
        Assert.Contains("reflex sight", Screen());
    }

    [Fact]
    public void BinocularsZoomInStepsOverTheHiddenWeapon()
    {
        Game.Play();
        Wear("Makarov");
        // Binoculars hide the worn weapon; one zoom-in tap and one scroll up reach x3, a -30
        // offset.
        Game.Run("tap Binoculars");
        Assert.True(UIManager.Instance.Binoculars.isActive);
        Assert.True(Player.Instance.UsedWeapon.InHideState);
        Game.Run("tap BinocularsZoomIn");
        Engine.SetAxis("Mouse ScrollWheel", 0.1f);
        Engine.Frame();
        Engine.SetAxis("Mouse ScrollWheel", 0f);
        Assert.Equal(-30f, Player.Instance.FPCamera.ZoomOffset);
        Assert.Contains("BinocularsZoom: x3", Screen());
        // Closing the binoculars brings the weapon back and clears the offset within 20 frames.
        Game.Run("tap Binoculars");
        Engine.Step(20);
        Assert.False(UIManager.Instance.Binoculars.isActive);
        Assert.False(Player.Instance.UsedWeapon.InHideState);
        Assert.Equal(0f, Player.Instance.FPCamera.ZoomOffset);

        // While buttons are edited the binoculars zoom-in cannot be pressed, and once the layout
        // is saved it stays hidden with the binoculars off.
        Game.Run("tap Options", "tap EditButtons");
        var zoomIn = Game.Find<Button>("BinocularsZoomIn");
        Assert.False(zoomIn.interactable);
        Game.Run("tap SaveButtons");
        Assert.False(zoomIn.gameObject.activeSelf);
    }

    [Fact]
    public void UnloadedRoundsLeaveTheWeapon()
    {
        Game.Play();
        var pistol = Armed("Makarov", "9x18", 8);
        // Unload moves all 8 rounds back to the inventory, and Reload from there puts them back.
        Game.Run("tap Inventory", "tap Weapon1/Pistol(Clone)", "tap Unload");
        Assert.Equal(0, pistol.Ammo.Count);
        Assert.Contains("Ammo: Ammo / 0/8", Screen());
        Assert.Contains("Ammo9x18(Clone): 8", Screen());
        Game.Run("tap Inventory", "tap Reload", "frames 40");
        Assert.Equal(8, pistol.Ammo.Count);
    }

    [Fact]
    public void TheEnemyDiesAndItsBodyIsLooted()
    {
        Game.Play();
        Armed("SVD", "7.62", 10);
        var enemy = Object.FindObjectOfType<Enemy>();
        Game.Run("walkto Enemy", "face Enemy", "tap Look");
        // While the enemy lives, Look shows no Bandit box.
        Assert.DoesNotContain("Bandit", Screen());
        Game.Run("tap Fire");
        // One SVD shot leaves 10% health and switches off the enemy's view-field trigger.
        Assert.Equal(0.1f, EnemyHealth, 2);
        Assert.Contains("enemy health 10%", Screen());
        Assert.False(enemy.GetComponentInChildren<ViewField>().Trigger.enabled);
        Engine.Step(60);
        Game.Run("tap Fire");
        Assert.True(enemy.Dead);
        // After the killing shot, 60 frames make the body kinematic, re-enable the trigger and
        // stop the damage field; Look then opens it as a box named Bandit.
        Engine.Step(60);
        Assert.True(enemy.GetComponent<Rigidbody>().isKinematic);
        Assert.True(enemy.GetComponentInChildren<ViewField>().Trigger.enabled);
        Assert.False(enemy.GetComponentInChildren<DamageField>().Active);
        Game.Run("walkto Enemy", "tap Look");
        Assert.Contains("BoxName: Bandit", Screen());
        // Taking the body's rounds puts 20 into the inventory.
        Game.Run("tap BagItems/Ammo545x39(Clone)", "tap Take");
        Assert.Equal("20", Game.Text("Player/HUD/InventoryWindow/Items/Ammo545x39(Clone)/Count"));
    }

    [Fact]
    public void DetonatorsSetOffExplosivesThatHurtAndPushInTheirRadius()
    {
        Game.Play();
        var crate = GameObject.Find("Crate").transform;
        // Walking onto the laser sets off the blast: the player is hurt but lives, the crate is
        // pushed past x 13.5, and the ringing shows.
        Game.Run("walkto Laser", "move 0 1 30");
        Assert.Contains("Blast", Screen());
        Assert.InRange(Player.Instance.DamageHandler.CurrentHealth, 1f, 90f);
        Assert.True(crate.position.x > 13.5f);
        Assert.Contains("ringing", Screen());

        // Each other detonator gets a fresh level, since the first blast has already gone off.
        foreach (var detonator in new[] { "TripWire", "Wire" })
        {
            Game.Play();
            Game.Run("walkto " + detonator, "move 0 1 20");
            Assert.Contains("Blast", Screen());
        }
    }

    [Fact]
    public void ExplosionsWeakenWithDistance()
    {
        Game.Play();
        // From this spot the mine's blast leaves the player with 75 to 90 health.
        Player.Instance.FPController.SetPosition(new Vector3(12f, 1f, 4f));
        Engine.Step(2);
        Game.Find<Weaponry.Explosive>("LaserMine").Explode();
        Assert.InRange(Player.Instance.DamageHandler.CurrentHealth, 75f, 90f);
    }

    [Fact]
    public void BulletsGoThroughSoftCoverAndStopAtHardCover()
    {
        Game.Play();
        Armed("SVD", "7.62", 10);
        // Shooting from behind the ore leaves the enemy at 55%.
        Game.Run("walkto Ore", "face Enemy", "tap Fire");
        Assert.Equal(0.55f, EnemyHealth, 2);
        // With a hardness of 1000 the plank stops the next bullet, so after the reload wait health
        // stays at 55%.
        Game.Find<Decorations.BallisticObject>("Plank").Set("hardness", 1000f);
        Engine.Step(60);
        Game.Run("tap Fire");
        Assert.Equal(0.55f, EnemyHealth, 2);
    }
}
