using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class WeaponsTests
{
    // A new game in Level1, as the program opens it.
    static void NewGame()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Engine.Reset();
        Localization.LocalizationManager.OnLanguageChanged.RemoveAllListeners();
        // Engine.Reset calls no OnDisable: the game's events would still call the objects of the last test.
        foreach (var f in typeof(EventManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Concat(typeof(Inventory).GetFields(BindingFlags.Static | BindingFlags.NonPublic)))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(f.IsStatic ? null : EventManager.Instance, null);
        Program.Start(dir, Path.Combine(dir, "app"));
        Run("tap NewGame", "frames 30");
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    // A catalogue item picked up, as a pick-up hands it to the inventory.
    static T Give<T>(string name, int count = 1) where T : BaseItem
    {
        var item = SQLite.Instance.GetAllItems().First(i => i is T && i.Name.Contains(name));
        if (item is StackableItem) item = ((StackableItem)item).Copy(count);
        EventManager.Instance.PickUp(item);
        return (T)item;
    }

    // Worn from the inventory: its icon, then Wear in the pop-up.
    static T Wear<T>(string name) where T : BaseItem
    {
        var item = Give<T>(name);
        Run("tap Inventory", "tap Items/" + Path.GetFileNameWithoutExtension(item.IconPath) + "(Clone)", "tap Wear", "tap Inventory");
        return item;
    }

    static WeaponItem Wear(string name) { return Wear<WeaponItem>(name); }

    // A weapon worn and loaded from the rounds given.
    static WeaponItem Armed(string weapon, string ammo, int count)
    {
        var item = Wear(weapon);
        Give<AmmoItem>(ammo, count);
        Run("frames 10", "tap Reload", "frames 70");
        return item;
    }

    static string Screen()
    {
        var old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        Commands.Run("screen");
        Console.SetOut(old);
        return text.ToString();
    }

    static Image Image(string path) { return GameObject.Find(path).GetComponent<Image>(); }
    static float EnemyHealth { get { return Image("Enemy/EnemyHealth/Health").fillAmount; } }

    [Fact]
    public void J38_WeaponsAreSwitchedAndHidden()
    {
        NewGame();
        Wear("Makarov");
        Wear("AK-74");
        var pistol = Player.Instance.UsedWeapon;
        Assert.IsType<Pistol>(pistol);
        Assert.Equal("Pistol", Image("Player/HUD/Weapon/WeaponSkin").sprite.name);
        Commands.Run("tap NextWeapon");
        Engine.Step(20);
        Assert.IsType<AssaultRifle>(Player.Instance.UsedWeapon);
        Assert.False(pistol.gameObject.activeSelf);
        Assert.Contains("icons: walk, AssaultRifle, AssaultRifle crosshair", Screen());
        Commands.Run("tap HideWeapon");
        Engine.Step(20);
        Assert.True(Player.Instance.UsedWeapon.InHideState);
        Assert.Contains("AssaultRifle (black), crosshair", Screen());
        Assert.Null(GameObject.Find("Player/HUD/Weapon/Fire"));
        Commands.Run("tap HideWeapon");
        Assert.True(GameObject.Find("Player/HUD/Weapon/Fire").activeSelf);
        Commands.Run("key 2");
        Engine.Step(20);
        Assert.Same(pistol, Player.Instance.UsedWeapon);
        Assert.Contains("icons: walk, Pistol, Pistol crosshair", Screen());
        Run("tap Inventory", "tap Weapon1/Pistol(Clone)", "tap TakeOff", "tap Weapon2/AssaultRifle(Clone)", "tap TakeOff", "tap Inventory");
        Assert.Null(Player.Instance.UsedWeapon);
        Assert.False(Image("Player/HUD/Weapon/WeaponSkin").enabled);
        Assert.Null(GameObject.Find("Player/HUD/Weapon/Fire"));
    }

    [Fact]
    public void J39_FireHitsTheEnemyUntilTheMagazineIsEmpty()
    {
        NewGame();
        var rifle = Armed("AK-74", "5.45", 30);
        Commands.Run("face Enemy");
        var weapon = Player.Instance.UsedWeapon;
        Commands.Run("hold Fire");
        Assert.True(EnemyHealth < 1f);
        Assert.NotNull(GameObject.Find("Shell(Clone)"));
        Assert.Contains(true, Enumerable.Range(0, 6).Select(i => { Engine.Frame(); return weapon.GetComponentInChildren<Light>().enabled; }).ToList());
        Engine.Step(90);
        Assert.Equal(0, rifle.Ammo.Count);
        Assert.True(Object.FindObjectOfType<Enemy>().Dead);
        Commands.Run("release Fire");
        Assert.Contains("Ammo: Ammo / 0/0", Screen());
        Commands.Run("tap Fire");
        Assert.Contains("AssaultRifle empty", Engine.GetOneShots(weapon.GetComponent<AudioSource>()).Select(c => c.name));
    }

    [Fact]
    public void J39_SemiAutomaticFiresOncePerPress()
    {
        NewGame();
        var pistol = Armed("Makarov", "9x18", 8);
        Commands.Run("hold Fire");
        Engine.Step(30);
        Commands.Run("release Fire");
        Assert.Equal(7, pistol.Ammo.Count);
        Commands.Run("tap Fire");
        Assert.Equal(6, pistol.Ammo.Count);
    }

    [Fact]
    public void J40_ReloadTakesTheInventorysRoundsShotgunShellByShell()
    {
        NewGame();
        var shotgun = Wear("shotgun");
        var shells = Give<AmmoItem>("12x70", 3);
        Run("frames 10", "tap Reload");
        Assert.Equal(1, shotgun.Ammo.Count);
        Engine.Step(15);
        Assert.Equal(2, shotgun.Ammo.Count);
        Assert.Equal(1, shells.Count);
        Assert.Contains("Ammo: Ammo / 2/1", Screen());

        var rifle = Wear("AK-74");
        var rounds = Give<AmmoItem>("5.45", 20);
        Run("tap NextWeapon", "frames 10", "tap Reload", "frames 60");
        Assert.Equal(20, rifle.Ammo.Count);
        Assert.Equal(0, rounds.Count);
    }

    [Fact]
    public void J41_SniperScopeZoomsInStepsAndTheReflexSightShows()
    {
        NewGame();
        Armed("SVD", "7.62", 10);
        var camera = Player.Instance.FPCamera;
        Commands.Run("tap Zoom");
        Assert.True(Player.Instance.UsedWeapon.ZoomOn);
        Assert.Contains("sniper scope", Screen());
        Assert.Equal(-5f, camera.ZoomOffset);
        Commands.Run("tap ZoomX3");
        Assert.Equal(-15f, camera.ZoomOffset);
        Engine.SetAxis("Mouse ScrollWheel", -0.1f);
        Engine.Frame();
        Engine.SetAxis("Mouse ScrollWheel", 0f);
        Assert.Equal(-10f, camera.ZoomOffset);
        Commands.Run("tap Zoom");
        Assert.False(Player.Instance.UsedWeapon.ZoomOn);
        Assert.DoesNotContain("sniper scope", Screen());
        Assert.Equal(0f, camera.ZoomOffset);

        Wear("AK-74");
        Commands.Run("tap NextWeapon");
        Engine.Step(20);
        Commands.Run("tap Zoom");
        Assert.Contains("reflex sight", Screen());
    }

    [Fact]
    public void J42_BinocularsZoomInStepsOverTheHiddenWeapon()
    {
        NewGame();
        Wear("Makarov");
        Commands.Run("tap Binoculars");
        Assert.True(UIManager.Instance.Binoculars.isActive);
        Assert.True(Player.Instance.UsedWeapon.InHideState);
        Commands.Run("tap BinocularsZoomIn");
        Engine.SetAxis("Mouse ScrollWheel", 0.1f);
        Engine.Frame();
        Engine.SetAxis("Mouse ScrollWheel", 0f);
        Assert.Equal(-30f, Player.Instance.FPCamera.ZoomOffset);
        Assert.Contains("BinocularsZoom: x3", Screen());
        Commands.Run("tap Binoculars");
        Engine.Step(20);
        Assert.False(UIManager.Instance.Binoculars.isActive);
        Assert.False(Player.Instance.UsedWeapon.InHideState);
        Assert.Equal(0f, Player.Instance.FPCamera.ZoomOffset);

        Commands.Run("tap Options");
        Commands.Run("tap EditButtons");
        var zoomIn = GameObject.Find("BinocularsZoomIn").GetComponent<Button>();
        Assert.False(zoomIn.interactable);
        Commands.Run("tap SaveButtons");
        Assert.False(zoomIn.gameObject.activeSelf);
    }

    [Fact]
    public void J43_UnloadedRoundsLeaveTheWeapon()
    {
        NewGame();
        var pistol = Armed("Makarov", "9x18", 8);
        Run("tap Inventory", "tap Weapon1/Pistol(Clone)", "tap Unload");
        Assert.Equal(0, pistol.Ammo.Count);
        Assert.Contains("Ammo: Ammo / 0/8", Screen());
        Assert.Contains("Ammo9x18(Clone): 8", Screen());
        Run("tap Inventory", "tap Reload", "frames 40");
        Assert.Equal(8, pistol.Ammo.Count);
    }

    [Fact]
    public void J44_TheEnemyDiesAndItsBodyIsLooted()
    {
        NewGame();
        Armed("SVD", "7.62", 10);
        var enemy = Object.FindObjectOfType<Enemy>();
        Commands.Run("face Enemy");
        Commands.Run("tap Fire");
        Assert.Equal(0.1f, EnemyHealth, 2);
        Assert.Contains("enemy health 10%", Screen());
        Assert.False(enemy.GetComponentInChildren<ViewField>().Trigger.enabled);
        Engine.Step(60);
        Commands.Run("tap Fire");
        Assert.True(enemy.Dead);
        Engine.Step(60);
        Assert.True(enemy.GetComponent<Rigidbody>().isKinematic);
        Assert.True(enemy.GetComponentInChildren<ViewField>().Trigger.enabled);
        Assert.False(enemy.GetComponentInChildren<DamageField>().Active);
        Run("walkto Enemy", "tap Look");
        Assert.Contains("BoxName: Bandit", Screen());
        Run("tap BagItems/Ammo545x39(Clone)", "tap Take");
        Assert.Equal("20", GameObject.Find("Player/HUD/InventoryWindow/Items/Ammo545x39(Clone)/Count").GetComponent<Text>().text);
    }

    [Fact]
    public void J45_DetonatorsSetOffExplosivesThatHurtAndPushInTheirRadius()
    {
        NewGame();
        var crate = GameObject.Find("Crate").transform;
        Commands.Run("walkto Laser");
        Commands.Run("move 0 1 30");
        Assert.Contains("Blast", Screen());
        Assert.InRange(Player.Instance.DamageHandler.CurrentHealth, 1f, 90f);
        Assert.True(crate.position.x > 13.5f);
        Assert.Contains("ringing", Screen());

        foreach (var detonator in new[] { "TripWire", "Wire" })
        {
            NewGame();
            Engine.Step(120);
            Commands.Run("walkto " + detonator);
            Commands.Run("move 0 1 20");
            Assert.Contains("Blast", Screen());
        }
    }

    [Fact]
    public void J45_ExplosionsWeakenWithDistance()
    {
        NewGame();
        Player.Instance.FPController.SetPosition(new Vector3(12f, 1f, 4f));
        Engine.Step(2);
        GameObject.Find("LaserMine").GetComponent<Weaponry.Explosive>().Explode();
        Assert.InRange(Player.Instance.DamageHandler.CurrentHealth, 75f, 90f);
    }

    [Fact]
    public void J31_TheDetectorReadsTheZonesLevel()
    {
        NewGame();
        Wear<ArmorItem>("suit");
        Wear<SpecialItem>("detector");
        Engine.Step(30);
        Assert.True(float.Parse(GameObject.Find("DetectorReadout").GetComponent<Text>().text) < 5f);
        Commands.Run("walkto RadiationZone");
        Engine.Step(30);
        Assert.True(float.Parse(GameObject.Find("DetectorReadout").GetComponent<Text>().text) > 50f);
    }

    [Fact]
    public void BulletsGoThroughSoftCoverAndStopAtHardCover()
    {
        NewGame();
        var plank = new GameObject("Plank", typeof(BoxCollider), typeof(Decorations.BallisticObject));
        plank.transform.position = new Vector3(0f, 1.5f, 10f);
        Armed("SVD", "7.62", 10);
        Commands.Run("face Enemy");
        Commands.Run("tap Fire");
        Assert.Equal(0.55f, EnemyHealth, 2);
        plank.GetComponent<Decorations.BallisticObject>().Set("hardness", 1000f);
        Engine.Step(60);
        Commands.Run("tap Fire");
        Assert.Equal(0.55f, EnemyHealth, 2);
    }
}
