/*
 * Drives a running game through its HUD to check the item systems from start to finish. Each test
 * starts with Game.Play, sends input as text commands through Game.Run, and advances time with
 * Engine.Step or Game.Until. It then reads the outcome back from HUD objects found by path under
 * Player/HUD. The helpers only build those paths and lookups. Items spawned into the world carry
 * Unity's "(Clone)" suffix, so every lookup by item name appends it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemsTests
{
    /// <summary>
    /// The name passed is the prefab name, so "Medkit" uses the world object "Medkit(Clone)".
    /// </summary>
    static void PickUp(string item) { Game.Use(item + "(Clone)"); }

    /// <summary>
    /// GameObject.Find returns null when nothing active exists at the path, so Cells and Icon built
    /// on it throw instead of returning null.
    /// </summary>
    static GameObject Hud(string path) { return GameObject.Find("Player/HUD/" + path); }

    static string Text(string path) { return Game.Text("Player/HUD/" + path); }

    static CellHolder Cells(string path) { return Hud(path).GetComponent<CellHolder>(); }

    /// <summary>
    /// The null check skips empty or destroyed entries in the icon list. The result is null when
    /// the item is not in that holder, which later asserts use to test presence and absence.
    /// </summary>
    static IconItem Icon(string holder, string item) { return Cells(holder).icons.Find(i => i != null && i.name == item + "(Clone)"); }

    [Fact]
    public void WeightOverloadsThenSticks()
    {
        Game.Play();
        // The bag skin starts as the plain sprite, so any change below comes from the added
        // weight.
        Assert.Equal("bag", Hud("Inventory/Skin").GetComponent<Image>().sprite.name);
        // The first pickup must bring the weight to 77, checked to two decimals. That is enough to
        // swap the skin to its overloaded sprite but not yet to stick the player. Two steps let
        // the HUD catch up.
        EventManager.Instance.PickUp(Game.Item<AmmoItem>("", 7000));
        Engine.Step(2);
        Assert.Equal(77f, Inventory.Instance.Weight, 2);
        Assert.Equal("bag overloaded", Hud("Inventory/Skin").GetComponent<Image>().sprite.name);
        // The second pickup pushes past the limit, so the controller's Stuck state and the
        // bottom-bar overload text both switch on.
        EventManager.Instance.PickUp(Game.Item<AmmoItem>("", 1000));
        Engine.Step(2);
        Assert.True(Player.Instance.FPController.StateEnabled("Stuck"));
        Assert.True(Hud("BottomBar/Overload").GetComponent<Text>().enabled);
        // Dropping the whole ammo stack must bring the weight back to 0. The test expects both the
        // Stuck state and the overloaded skin to be undone by that removal alone.
        Game.Run("tap Inventory", "tap Items/Ammo545x39(Clone)", "tap Drop");
        Assert.Equal(0f, Inventory.Instance.Weight);
        Assert.False(Player.Instance.FPController.StateEnabled("Stuck"));
        Assert.Equal("bag", Hud("Inventory/Skin").GetComponent<Image>().sprite.name);
    }

    // A thing with a view field: usable from anywhere inside the field.
    class Sign : MonoBehaviour, InteractionObject
    {
        /// <summary>
        /// Set only by OnUse, so it shows that tapping Look reached this object.
        /// </summary>
        public bool used;
        public void OnUse(Player player) { used = true; }
        public Sprite GetSprite { get { return null; } }
        public string GetName { get { return "Sign"; } }
        /// <summary>
        /// It accepts every player, so only being in view decides whether Look offers the sign.
        /// </summary>
        public bool CanInteract(Player player) { return true; }
    }

    [Fact]
    public void LookButtonNamesWhatIsInViewAndUsesIt()
    {
        Game.Play();
        // Facing the helmet names it on the Look label; turning 180 degrees away must disable the
        // label rather than leave the old name.
        Game.Run("walkto Helmet(Clone)", "face Helmet(Clone)");
        Assert.Equal("Helmet", Text("Look/Label"));
        Game.Run("turn 180 0");
        Assert.False(Hud("Look/Label").GetComponent<Text>().enabled);

        // The view field is a child placed at the sign's origin, because SetParent with false
        // keeps its local transform. Its 40 by 10 by 40 box is sized so the player's current spot
        // falls inside it.
        var sign = new GameObject("Sign").AddComponent<Sign>();
        var field = new GameObject("Field", typeof(BoxCollider), typeof(ViewField));
        field.GetComponent<BoxCollider>().size = new Vector3(40f, 10f, 40f);
        field.transform.SetParent(sign.transform, false);
        // Three steps let the look system pick up the new field before the label is read.
        Engine.Step(3);
        Assert.Equal("Sign", Text("Look/Label"));
        Game.Run("tap Look");
        Assert.True(sign.used);
    }

    [Fact]
    public void PickedUpItemsJoinTheirStack()
    {
        Game.Play();
        PickUp("Medkit");
        // The world pickup must be gone once taken. The stack already held one medkit, so the
        // count reads 2.
        Assert.DoesNotContain(Object.FindObjectsOfType<PickUpItem>(), p => p.name == "Medkit(Clone)");
        Assert.Equal("2", Icon("InventoryWindow/Items", "Medkit").Count);
        // Three more of the drug merge into the same icon: still one icon, and the count goes 2 +
        // 3 = 5.
        EventManager.Instance.PickUp(Game.Item<DrugItem>("", 3));
        Assert.Single(Cells("InventoryWindow/Items").icons);
        Assert.Equal("5", Icon("InventoryWindow/Items", "Medkit").Count);
    }

    [Fact]
    public void PanelsOpenAndAnIconShowsItsActions()
    {
        Game.Play();
        PickUp("Pistol");
        PickUp("Ammo9x18");
        Game.Run("tap Inventory");
        // Opening the inventory shows the inventory and equipment windows together.
        Assert.True(Game.Shown("InventoryWindow") && Game.Shown("EquipmentWindow"));
        Game.Run("tap Items/Pistol(Clone)");
        Assert.True(Game.Shown("ActionPopUp"));
        // The button names are compared in hierarchy order, so a reordered popup fails even with
        // the same actions.
        Assert.Equal(new[] { "Wear", "Drop", "Info", "Unload", "ClosePopUp" }, Hud("ActionPopUp").GetComponentsInChildren<Button>().Select(b => b.name).ToArray());
        // While the popup is open, the selected pistol and the ammo are both tinted yellow;
        // closing it restores white.
        Assert.Equal(Color.yellow, Icon("InventoryWindow/Items", "Pistol").Image.color);
        Assert.Equal(Color.yellow, Icon("InventoryWindow/Items", "Ammo9x18").Image.color);
        Game.Run("tap ClosePopUp");
        Assert.Equal(Color.white, Icon("InventoryWindow/Items", "Ammo9x18").Image.color);

        int moved = 0;
        // The select window starts at 16. Two taps of Less give 16 - 2 = 14, which Ok hands to the
        // callback as the count.
        UIManager.Instance.ShowSelectWindow((icon, count) => moved = count, Icon("InventoryWindow/Items", "Ammo9x18"), 16);
        Game.Run("tap Less", "tap Less", "tap Ok");
        Assert.Equal(14, moved);
        // A second tap on Inventory closes both windows together.
        Game.Run("tap Inventory");
        Assert.False(Game.Shown("InventoryWindow") || Game.Shown("EquipmentWindow"));
    }

    [Fact]
    public void PropertiesShowTheItemAndTellTheWindows()
    {
        Game.Play();
        bool? open = null;
        // The handler keeps the last state raised: null means never raised, true means open and
        // false means closed.
        EventManager.Instance.OnPropertiesPopupStateChanged += state => open = state;
        PickUp("AssaultRifle");
        PickUp("SealedCase");
        Game.Run("tap Inventory", "tap Items/AssaultRifle(Clone)", "tap Info");
        Assert.True(open);
        Assert.Equal("AK-74 assault rifle", Text("PropertiesWindow/ItemName"));
        Assert.Equal("Price: 1260 RU", Text("PropertiesWindow/Price"));
        // Some properties line must show 35 in its Count text; which line it is does not matter.
        Assert.Contains("35", Hud("PropertiesWindow").GetComponentsInChildren<ItemPropertiesLine>().Select(l => l.transform.Find("Count").GetComponent<Text>().text));
        Game.Run("tap CloseProperties");
        Assert.False(open);
        // The sealed case shows "Quest item" where the rifle showed a price.
        Game.Run("tap Items/SealedCase(Clone)", "tap Info");
        Assert.Equal("Quest item", Text("PropertiesWindow/Price"));
    }

    [Fact]
    public void UsedItemsTakeEffectAndTheStackDrops()
    {
        Game.Play();
        // Two presses of F10 hurt the player first, so later healing has room to show.
        Game.Run("key F10", "key F10");
        float hurt = Player.Instance.DamageHandler.CurrentHealth;
        PickUp("Medkit");
        Game.Run("tap Inventory", "tap Items/Medkit(Clone)", "tap Use");
        // Using one medkit out of the stack of two leaves a count of 1 and raises a toast.
        Assert.Equal("Used: Medkit", Text("Toast"));
        Assert.Equal("1", Icon("InventoryWindow/Items", "Medkit").Count);
        // Healing arrives over time. The test waits up to 200 steps for health to rise more than
        // 20 above the hurt value, then asserts, so a timeout fails the test.
        Game.Until(() => Player.Instance.DamageHandler.CurrentHealth > hurt + 20f, 200);
        Assert.True(Player.Instance.DamageHandler.CurrentHealth > hurt + 20f);
    }

    [Fact]
    public void WornArmourProtectsOpensSlotsAndSpecialItemsAppear()
    {
        Game.Play();
        PickUp("ProtectiveSuit");
        PickUp("Detector");
        PickUp("Artefact");
        Game.Run("tap Inventory", "tap Items/Detector(Clone)");
        // The detector's Wear button is hidden while no armour is worn. After the suit goes on,
        // the same tap sequence wears it.
        Assert.False(Hud("ActionPopUp").transform.Find("Wear").gameObject.activeSelf);
        Game.Run("tap Items/ProtectiveSuit(Clone)", "tap Wear", "tap Items/Detector(Clone)", "tap Wear");
        // With the suit worn, the equipment window reads 30 armour and 20 radiation protection.
        Assert.Equal("30", Text("EquipmentWindow/Armor"));
        Assert.Equal("20", Text("EquipmentWindow/Protection/Radiation"));
        Game.Run("tap Items/Artefact(Clone)", "tap Wear");
        Assert.Contains(Player.Instance.Equipment, i => i is SpecialItem);
        var slots = Hud("EquipmentWindow/ArmorSlots");
        // ArmorSlots is switched off and on before the lookup, and the artefact is expected under
        // ArmorSlot2 once it is active again.
        slots.SetActive(false);
        slots.SetActive(true);
        Assert.NotNull(Hud("EquipmentWindow/ArmorSlots/ArmorSlot2/Artefact(Clone)"));
        // Away from radiation the readout stays under 5. The inventory is closed first so input is
        // not frozen during the walk into the zone, where 30 frames push the readout over 50.
        Assert.True(float.Parse(Game.Text("DetectorReadout")) < 5f);
        Game.Run("tap Inventory", "walkto RadiationZone", "frames 30");
        Assert.True(float.Parse(Game.Text("DetectorReadout")) > 50f);
        // Taking the suit off drops armour to 0 and removes the readout. Both suit and detector
        // return to the inventory, so removing the armour also unequips the detector.
        Game.Run("tap Inventory", "tap Body", "tap TakeOff");
        Assert.Equal("0", Text("EquipmentWindow/Armor"));
        Assert.Null(GameObject.Find("DetectorReadout"));
        Assert.NotNull(Icon("InventoryWindow/Items", "Detector"));
        Assert.NotNull(Icon("InventoryWindow/Items", "ProtectiveSuit"));
    }

    [Fact]
    public void DroppedItemLiesInFrontAndIsSaved()
    {
        Game.Play();
        PickUp("Water");
        Game.Run("tap Inventory", "tap Items/Water(Clone)", "tap Drop", "tap Inventory");
        // Single throws unless exactly one water pickup exists, so the drop must create exactly
        // one world object.
        var water = Object.FindObjectsOfType<PickUpItem>().Single(p => p.Item is AquaItem);
        // The drop must land within 2 units of the player.
        Assert.True(Vector3.Distance(water.transform.position, Player.Instance.transform.position) < 2f);
        Game.Run("face Water(Clone)");
        Assert.Equal("Bottle of water", Text("Look/Label"));
        // The save runs, then five steps pass before the level's pickups are read back. The stored
        // position must match the live one to within 0.01.
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);
        Assert.Contains(SQLite.Instance.GetPickUps("Level1"), p => p.Item is AquaItem && Vector3.Distance(p.Position, water.transform.position) < 0.01f);
    }

    [Fact]
    public void BoxItemsAreTakenAndTheRestStays()
    {
        Game.Play();
        // Using the box opens its bag window beside the inventory, holding four items.
        Game.Use("Box");
        Assert.True(Game.Shown("BagWindow") && Game.Shown("InventoryWindow"));
        Assert.Equal(4, Cells("BagWindow/BagItems").icons.Count);
        // Taking the bandage leaves 3 items in the box. Reopening it through Look shows those same
        // 3, so the box keeps what was not taken.
        Game.Run("tap BagItems/Bandage(Clone)", "tap Take", "tap CloseBag");
        Assert.NotNull(Icon("InventoryWindow/Items", "Bandage"));
        Assert.Equal(3, GameObject.Find("Box").GetComponent<Box>().ItemsCount);
        Game.Run("tap Look");
        Assert.Equal(3, Cells("BagWindow/BagItems").icons.Count);
    }

    [Fact]
    public void WorkbenchCraftsFromTheBagOrGivesTrash()
    {
        Game.Play();
        PickUp("ScrapMetal");
        PickUp("CannedMeat");
        Game.Use("Workbench");
        // Scrap metal dropped into the bench bag crafts into exactly one battery.
        Game.Run("tap Items/ScrapMetal(Clone)", "tap Drop", "tap Craft");
        Assert.Equal(new[] { "Battery(Clone)" }, Cells("BagWindow/BagItems").icons.Select(i => i.name));
        // Canned meat alone yields trash: two scrap metal and the "Trash: 2 made" result text.
        Game.Run("tap BagItems/Battery(Clone)", "tap Take", "tap Items/CannedMeat(Clone)", "tap Drop", "tap Craft");
        Assert.Equal("2", Icon("BagWindow/BagItems", "ScrapMetal").Count);
        Assert.Equal("Trash: 2 made", Text("BagWindow/CraftPanel/CraftResult"));
    }

    [Fact]
    public void RecipeBookInThePalmtop()
    {
        Game.Play();
        Game.Run("tap Palmtop");
        // Recipes are keyed by their displayed name. ToDictionary throws on a duplicate name, so
        // each recipe must appear only once.
        var recipes = Object.FindObjectsOfType<RecipeItem>().ToDictionary(r => r.transform.Find("RecipeName").GetComponent<Text>().text);
        Assert.Equal(new[] { "Battery", "Rusks" }, recipes.Keys.OrderBy(n => n));
        // Ingredient sprites are compared in the hierarchy order of the Image children.
        Assert.Equal(new[] { "CannedMeat", "Water" }, recipes["Rusks"].transform.Find("Ingredients").GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        Assert.Equal("100%", recipes["Rusks"].transform.Find("Results").GetComponentInChildren<RecipeItemIcon>().transform.Find("Probability/Percent").GetComponent<Text>().text);
    }

    [Fact]
    public void QuickSlotsUseTheirItemsUnlessLocked()
    {
        Game.Play();
        PickUp("Water");
        // Wearing the water puts it in Quick1, and the Slot 1 key uses one, leaving a count of 1.
        Game.Run("tap Inventory", "tap Items/Water(Clone)", "tap Wear", "tap Inventory", "key Slot 1");
        Assert.Equal("1", Text("QuickSlots/Quick1/Water(Clone)/Count"));
        // While quick select is locked, neither the key nor a tap uses the item, so the count
        // stays 1.
        Equpment.Instance.SetQuickSelectActive(EqupmentFrameQuickSelect.STATE.Lock);
        Game.Run("key Slot 1", "tap Quick1");
        Assert.Equal("1", Text("QuickSlots/Quick1/Water(Clone)/Count"));
        Equpment.Instance.SetQuickSelectActive(EqupmentFrameQuickSelect.STATE.None);
        // Once unlocked, a tap uses the last one and the slot's icon is gone.
        Game.Run("tap Quick1");
        Assert.Null(Hud("QuickSlots/Quick1/Water(Clone)"));
    }

    [Fact]
    public void PlayerItemsComeBackAfterASaveAndAfterDeath()
    {
        // Play returns the save folder, which is passed back later to resume from that save.
        var dir = Game.Play();
        PickUp("Water");
        PickUp("Helmet");
        PickUp("ProtectiveSuit");
        PickUp("Detector");
        Game.Run("tap Inventory", "tap Items/Helmet(Clone)", "tap Wear", "tap Items/Water(Clone)", "tap Wear", "tap Items/ProtectiveSuit(Clone)", "tap Wear",
            "tap Items/Detector(Clone)", "tap Wear", "tap Inventory");
        // The save holds helmet, water, suit and detector as worn. Using slot 1 and picking up a
        // medkit both happen after it.
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);
        Game.Run("key Slot 1");
        PickUp("Medkit");
        // Restarting after death empties the inventory, losing the medkit, but the quick slot
        // still reads 2.
        EventManager.Instance.RestartGame();
        Engine.Step(60);
        Assert.Empty(Cells("InventoryWindow/Items").icons);
        Assert.Equal("2", Text("QuickSlots/Quick1/Water(Clone)/Count"));

        // Resuming restores the worn gear: armour 40 here, against 30 with the suit alone, plus
        // the helmet, the detector as a special item, and the quick slot.
        Game.Play(dir, "tap Resume");
        Assert.Equal("40", Text("EquipmentWindow/Armor"));
        Assert.NotNull(Hud("EquipmentWindow/Head/Helmet(Clone)"));
        Assert.Contains(Player.Instance.Equipment, i => i is SpecialItem);
        Assert.Equal("2", Text("QuickSlots/Quick1/Water(Clone)/Count"));
    }
}
