using System.IO;
using System.Linq;
using System.Reflection;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemsTests
{
    // A new game (or the saved one) in the host's Level1, the database ready and the pick-ups lying.
    static string Play(string dir = null, string button = "NewGame")
    {
        dir = dir ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Engine.Reset();
        // Engine.Reset calls no OnDisable: the game's static events would still call the old objects.
        Localization.LocalizationManager.OnLanguageChanged.RemoveAllListeners();
        foreach (var hub in new object[] { EventManager.Instance, SceneLoadManager.Instance, typeof(Window), typeof(Inventory) })
            foreach (var f in (hub as System.Type ?? hub.GetType()).GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(System.Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(f.IsStatic ? null : hub, null);
        Workbench.OnWorkbanchOpened.RemoveAllListeners();
        Workbench.OnWorkbanchClosed.RemoveAllListeners();
        Program.Start(dir, Path.Combine(dir, "app"));
        Engine.Step(2);
        Commands.Run("tap " + button);
        Engine.Step(60);
        return dir;
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    static void PickUp(string item) { Run("walkto " + item + "(Clone)", "face " + item + "(Clone)", "tap Look"); }

    static GameObject Hud(string path) { return GameObject.Find("Player/HUD/" + path); }

    static string Text(string path) { return Hud(path).GetComponent<Text>().text; }

    static CellHolder Cells(string path) { return Hud(path).GetComponent<CellHolder>(); }

    static IconItem Icon(string holder, string item) { return Cells(holder).icons.Find(i => i != null && i.name == item + "(Clone)"); }

    static BaseItem Catalogue<T>(int count = 1) where T : BaseItem
    {
        BaseItem item = SQLite.Instance.GetAllItems().OfType<T>().First();
        return item is StackableItem ? ((StackableItem)item).Copy(count) : item;
    }

    static bool Shown(string path) { return Hud(path).GetComponent<CanvasGroup>().alpha == 1f; }

    [Fact]
    public void J16_WeightOverloadsThenSticks()
    {
        Play();
        EventManager.Instance.PickUp(Catalogue<AmmoItem>(7000));
        Engine.Step(2);
        Assert.Equal(77f, Inventory.Instance.Weight, 2);
        Assert.Equal("bag overloaded", Hud("Inventory/Skin").GetComponent<Image>().sprite.name);
        EventManager.Instance.PickUp(Catalogue<AmmoItem>(1000));
        Engine.Step(2);
        Assert.True(Player.Instance.FPController.StateEnabled("Stuck"));
        Assert.True(Hud("BottomBar/Overload").GetComponent<Text>().enabled);
        Run("tap Inventory", "tap Items/Ammo545x39(Clone)", "tap Drop");
        Assert.Equal(0f, Inventory.Instance.Weight);
        Assert.False(Player.Instance.FPController.StateEnabled("Stuck"));
        Assert.Equal("bag", Hud("Inventory/Skin").GetComponent<Image>().sprite.name);
    }

    // A thing with a view field: usable from anywhere inside the field.
    class Sign : MonoBehaviour, InteractionObject
    {
        public bool used;
        public void OnUse(Player player) { used = true; }
        public Sprite GetSprite { get { return null; } }
        public string GetName { get { return "Sign"; } }
        public bool CanInteract(Player player) { return true; }
    }

    [Fact]
    public void J19_LookButtonNamesWhatIsInViewAndUsesIt()
    {
        Play();
        Run("walkto Helmet(Clone)", "face Helmet(Clone)");
        Assert.Equal("Helmet", Text("Look/Label"));
        Run("turn 180 0");
        Assert.False(Hud("Look/Label").GetComponent<Text>().enabled);

        var sign = new GameObject("Sign").AddComponent<Sign>();
        var field = new GameObject("Field", typeof(BoxCollider), typeof(ViewField));
        field.GetComponent<BoxCollider>().size = new Vector3(40f, 10f, 40f);
        field.transform.SetParent(sign.transform, false);
        Engine.Step(3);
        Assert.Equal("Sign", Text("Look/Label"));
        Run("tap Look");
        Assert.True(sign.used);
    }

    [Fact]
    public void J27_PickedUpItemsJoinTheirStack()
    {
        Play();
        PickUp("Medkit");
        Assert.DoesNotContain(Object.FindObjectsOfType<PickUpItem>(), p => p.name == "Medkit(Clone)");
        Assert.Equal("2", Icon("InventoryWindow/Items", "Medkit").Count);
        EventManager.Instance.PickUp(Catalogue<DrugItem>(3));
        Assert.Single(Cells("InventoryWindow/Items").icons);
        Assert.Equal("5", Icon("InventoryWindow/Items", "Medkit").Count);
    }

    [Fact]
    public void J28_PanelsOpenAndAnIconShowsItsActions()
    {
        Play();
        PickUp("Pistol");
        PickUp("Ammo9x18");
        Run("tap Inventory");
        Assert.True(Shown("InventoryWindow") && Shown("EquipmentWindow"));
        Run("tap Items/Pistol(Clone)");
        Assert.True(Shown("ActionPopUp"));
        Assert.Equal(new[] { "Wear", "Drop", "Info", "Unload", "ClosePopUp" }, Hud("ActionPopUp").GetComponentsInChildren<Button>().Select(b => b.name).ToArray());
        Assert.Equal(Color.yellow, Icon("InventoryWindow/Items", "Pistol").Image.color);
        Assert.Equal(Color.yellow, Icon("InventoryWindow/Items", "Ammo9x18").Image.color);
        Run("tap ClosePopUp");
        Assert.Equal(Color.white, Icon("InventoryWindow/Items", "Ammo9x18").Image.color);

        int moved = 0;
        UIManager.Instance.ShowSelectWindow((icon, count) => moved = count, Icon("InventoryWindow/Items", "Ammo9x18"), 16);
        Run("tap Less", "tap Less", "tap Ok");
        Assert.Equal(14, moved);
        Run("tap Inventory");
        Assert.False(Shown("InventoryWindow") || Shown("EquipmentWindow"));
    }

    [Fact]
    public void J29_PropertiesShowTheItemAndTellTheWindows()
    {
        Play();
        bool? open = null;
        EventManager.Instance.OnPropertiesPopupStateChanged += state => open = state;
        PickUp("AssaultRifle");
        Run("tap Inventory", "tap Items/AssaultRifle(Clone)", "tap Info");
        Assert.True(open);
        Assert.Equal("AK-74 assault rifle", Text("PropertiesWindow/ItemName"));
        Assert.Equal("Price: 1260 RU", Text("PropertiesWindow/Price"));
        Assert.Contains("35", Hud("PropertiesWindow").GetComponentsInChildren<ItemPropertiesLine>().Select(l => l.transform.Find("Count").GetComponent<Text>().text));
        Run("tap CloseProperties");
        Assert.False(open);
    }

    [Fact]
    public void J30_UsedItemsTakeEffectAndTheStackDrops()
    {
        Play();
        Run("key F10", "key F10");
        float hurt = Player.Instance.DamageHandler.CurrentHealth;
        PickUp("Medkit");
        Run("tap Inventory", "tap Items/Medkit(Clone)", "tap Use");
        Assert.Equal("Used: Medkit", Text("Toast"));
        Assert.Equal("1", Icon("InventoryWindow/Items", "Medkit").Count);
        Run("frames 200");
        Assert.True(Player.Instance.DamageHandler.CurrentHealth > hurt + 20f);
    }

    [Fact]
    public void J31_WornArmourProtectsOpensSlotsAndSpecialItemsAppear()
    {
        Play();
        PickUp("ProtectiveSuit");
        PickUp("Detector");
        Run("tap Inventory", "tap Items/Detector(Clone)");
        Assert.False(Hud("ActionPopUp").transform.Find("Wear").gameObject.activeSelf);
        Run("tap Items/ProtectiveSuit(Clone)", "tap Wear", "tap Items/Detector(Clone)", "tap Wear");
        Assert.Equal("30", Text("EquipmentWindow/Armor"));
        Assert.Equal("20", Text("EquipmentWindow/Protection/Radiation"));
        Assert.NotNull(GameObject.Find("DetectorReadout"));
        Run("tap Body", "tap TakeOff");
        Assert.Equal("0", Text("EquipmentWindow/Armor"));
        Assert.Null(GameObject.Find("DetectorReadout"));
        Assert.NotNull(Icon("InventoryWindow/Items", "Detector"));
        Assert.NotNull(Icon("InventoryWindow/Items", "ProtectiveSuit"));
    }

    [Fact]
    public void J32_DroppedItemLiesInFrontAndIsSaved()
    {
        Play();
        PickUp("Water");
        Run("tap Inventory", "tap Items/Water(Clone)", "tap Drop", "tap Inventory");
        var water = Object.FindObjectsOfType<PickUpItem>().Single(p => p.Item is AquaItem);
        Assert.True(Vector3.Distance(water.transform.position, Player.Instance.transform.position) < 2f);
        Run("face Water(Clone)");
        Assert.Equal("Bottle of water", Text("Look/Label"));
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);
        Assert.Contains(SQLite.Instance.GetPickUps("Level1"), p => p.Item is AquaItem && Vector3.Distance(p.Position, water.transform.position) < 0.01f);
    }

    [Fact]
    public void J33_BoxItemsAreTakenAndTheRestStays()
    {
        Play();
        Run("walkto Box", "face Box", "tap Look");
        Assert.True(Shown("BagWindow") && Shown("InventoryWindow"));
        Assert.Equal(4, Cells("BagWindow/BagItems").icons.Count);
        Run("tap BagItems/Bandage(Clone)", "tap Take", "tap CloseBag");
        Assert.NotNull(Icon("InventoryWindow/Items", "Bandage"));
        Assert.Equal(3, GameObject.Find("Box").GetComponent<Box>().ItemsCount);
        Run("tap Look");
        Assert.Equal(3, Cells("BagWindow/BagItems").icons.Count);
    }

    [Fact]
    public void J34_WorkbenchCraftsFromTheBagOrGivesTrash()
    {
        Play();
        PickUp("ScrapMetal");
        PickUp("CannedMeat");
        Run("walkto Workbench", "face Workbench", "tap Look", "tap Items/ScrapMetal(Clone)", "tap Drop", "tap Craft");
        Assert.Equal(new[] { "Battery(Clone)" }, Cells("BagWindow/BagItems").icons.Select(i => i.name));
        Run("tap BagItems/Battery(Clone)", "tap Take", "tap Items/CannedMeat(Clone)", "tap Drop", "tap Craft");
        Assert.Equal("2", Icon("BagWindow/BagItems", "ScrapMetal").Count);
        Assert.Equal("Trash: 2 made", Text("BagWindow/CraftPanel/CraftResult"));
    }

    [Fact]
    public void J35_RecipeBookInThePalmtop()
    {
        Play();
        Run("tap Palmtop");
        var recipes = Object.FindObjectsOfType<RecipeItem>().ToDictionary(r => r.transform.Find("RecipeName").GetComponent<Text>().text);
        Assert.Equal(new[] { "Battery", "Rusks" }, recipes.Keys.OrderBy(n => n));
        Assert.Equal(new[] { "CannedMeat", "Water" }, recipes["Rusks"].transform.Find("Ingredients").GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        Assert.Equal("100%", recipes["Rusks"].transform.Find("Results").GetComponentInChildren<RecipeItemIcon>().transform.Find("Probability/Percent").GetComponent<Text>().text);
    }

    [Fact]
    public void J36_QuickSlotsUseTheirItemsUnlessLocked()
    {
        Play();
        PickUp("Water");
        Run("tap Inventory", "tap Items/Water(Clone)", "tap Wear", "tap Inventory", "key Slot 1");
        Assert.Equal("1", Text("QuickSlots/Quick1/Water(Clone)/Count"));
        Equpment.Instance.SetQuickSelectActive(EqupmentFrameQuickSelect.STATE.Lock);
        Run("key Slot 1", "tap Quick1");
        Assert.Equal("1", Text("QuickSlots/Quick1/Water(Clone)/Count"));
        Equpment.Instance.SetQuickSelectActive(EqupmentFrameQuickSelect.STATE.None);
        Run("tap Quick1");
        Assert.Null(Hud("QuickSlots/Quick1/Water(Clone)"));
    }

    [Fact]
    public void J37_PlayerItemsComeBackAfterASaveAndAfterDeath()
    {
        var dir = Play();
        PickUp("Water");
        PickUp("Helmet");
        Run("tap Inventory", "tap Items/Helmet(Clone)", "tap Wear", "tap Items/Water(Clone)", "tap Wear", "tap Inventory");
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);
        Run("key Slot 1");
        PickUp("Medkit");
        EventManager.Instance.RestartGame();
        Engine.Step(60);
        Assert.Empty(Cells("InventoryWindow/Items").icons);
        Assert.Equal("2", Text("QuickSlots/Quick1/Water(Clone)/Count"));

        Play(dir, "Resume");
        Assert.Equal("10", Text("EquipmentWindow/Armor"));
        Assert.NotNull(Hud("EquipmentWindow/Head/Helmet(Clone)"));
        Assert.Equal("2", Text("QuickSlots/Quick1/Water(Clone)/Count"));
    }
}
