// The item windows (inventory, equipment with quick slots, bag with the craft panel, pop-ups, properties), the player's
// special-item holders and item masks; in the level a box, a workbench with its recipes, the recipe book's recipes, the
// inventory listener.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class Level
    {
        static void HudItems(GameObject hud, UIManager ui, GameObject player)
        {
            // A LayerMask of 1 is the bit for layer 0, so both masks see layer 0 only.
            player.GetComponent<Player>().Set("itemMask", (LayerMask)1).Set("dropItemLayerMask", (LayerMask)1);
            player.Child("Scripts", typeof(ScriptExecutor));
            // Two SpecialItemHolder components sit on one child, and Equpment gets them as a list.
            var special = player.Child("SpecialItems", typeof(SpecialItemHolder), typeof(SpecialItemHolder));

            var inventory = hud.transform.Find("InventoryWindow").gameObject;
            inventory.GetComponent<Inventory>().Set("holder", Cells(inventory, "Items", WearState.Inventory)).Set("weightText", inventory.Text("Weight", ""))
                .Set("weightString", Build.Bundle("Weight: {0:0.##} kg", "Вес: {0:0.##} кг"));
            // Inventory, equipment and bag each get a Close button wired to the same UIManager
            // method.
            Exit(inventory, ui, "CloseInventory");

            var equipment = hud.transform.Find("EquipmentWindow").gameObject;
            // Head, body and legs keep the default slot -1, and the two weapon frames take slots 0
            // and 1.
            var frames = new List<EqupmentFrame>
            {
                Frame(equipment, "Head", WearTypes.Head), Frame(equipment, "Body", WearTypes.Body), Frame(equipment, "Legs", WearTypes.Legs),
                Frame(equipment, "Weapon1", WearTypes.LeftHand, 0), Frame(equipment, "Weapon2", WearTypes.RightHand, 1),
            };
            var slots = equipment.Ui("ArmorSlots");
            // Both armour slots keep slot -1.
            for (int i = 1; i <= 2; i++) frames.Add(Frame(slots, "ArmorSlot" + i, WearTypes.ArmorSlot));
            slots.AddComponent<ArmorSlotsManager>().Set("unlockedItemSprite", Build.Sprite("slot open")).Set("lockedItemSprite", Build.Sprite("slot locked"));
            var quick = hud.Ui("QuickSlots");
            // The quick slots take 1 to 4 and sit on the HUD, not in the hidden equipment window,
            // so its alpha 0 does not hide them.
            for (int i = 1; i <= 4; i++) frames.Add(Frame(quick, "Quick" + i, WearTypes.QuickSelect, i, true));
            var features = equipment.Ui("Protection");
            // The feature texts are made and passed in the order Chemical, Heat, Psycho,
            // Radiation, Slowdown, each starting at "0".
            equipment.GetComponent<Equpment>().Set("frames", frames).Set("specialItemHolders", special.GetComponents<SpecialItemHolder>().ToList())
                .Set("armor", equipment.Text("Armor", "0")).Set("featureValues", new[] { "Chemical", "Heat", "Psycho", "Radiation", "Slowdown" }.Select(n => features.Text(n, "0")).ToArray());
            Exit(equipment, ui, "CloseEquipment");

            var bag = hud.transform.Find("BagWindow").gameObject;
            // One CellHolder, in the Bag state, is given to both DropBag and CraftPanel.
            var bagItems = Cells(bag, "BagItems", WearState.Bag);
            bag.GetComponent<DropBag>().Set("holder", bagItems).Set("photo", bag.Icon("BoxPhoto")).Set("boxName", bag.Text("BoxName", ""));
            Exit(bag, ui, "CloseBag");
            // CraftPanel has its own CanvasGroup inside the bag window.
            var craft = bag.Ui("CraftPanel", typeof(CanvasGroup), typeof(CraftPanel));
            craft.GetComponent<CraftPanel>().Set("holder", bagItems).Set("craft", craft.Button("Craft", "Craft")).Set("assemble", craft.Button("Assemble", "Assemble"))
                .Set("result", craft.Text("CraftResult", "")).Set("warningString", Build.Bundle("Put the items into the bag first", "Сначала положите предметы в сумку"))
                .Set("createdString", Build.Bundle("{0}: {1} made", "{0}: сделано {1}"));

            // The paths pair with the states by index: the buy window's all items with
            // AllBuyItems, through the sell window's selected items with ItemsForSale.
            string[] shop = { "BuyWindow/AllItems", "BuyWindow/SelectedItems", "SellWindow/AllItems", "SellWindow/SelectedItems" };
            var states = new[] { WearState.AllBuyItems, WearState.ItemsForBuy, WearState.AllSaleItems, WearState.ItemsForSale };
            for (int i = 0; i < shop.Length; i++) hud.transform.Find(shop[i]).GetComponent<CellHolder>().Set("state", states[i]);

            var popUp = hud.transform.Find("ActionPopUp").gameObject;
            popUp.GetComponent<ActionPopUp>().Set("itemName", popUp.Text("ItemTitle", "")).Set("use", popUp.Button("Use", "Use")).Set("wear", popUp.Button("Wear", "Wear"))
                .Set("takeOff", popUp.Button("TakeOff", "Take off")).Set("drop", popUp.Button("Drop", "Drop")).Set("take", popUp.Button("Take", "Take"))
                .Set("info", popUp.Button("Info", "Info")).Set("unload", popUp.Button("Unload", "Unload")).Set("buy", popUp.Button("BuyItem", "Buy"))
                .Set("sell", popUp.Button("SellItem", "Sell")).Set("remove", popUp.Button("ReturnItem", "Return")).Set("close", popUp.Button("ClosePopUp", "Close"));

            var howMany = hud.transform.Find("HowManyWindow").gameObject;
            howMany.GetComponent<PopUpHowMany>().Set("countText", howMany.Text("HowMany", "")).Set("less", howMany.Button("Less", "-"))
                .Set("more", howMany.Button("More", "+")).Set("ok", howMany.Button("Ok", "OK")).Set("cancel", howMany.Button("Cancel", "Cancel"));

            // One line per name in ItemProperties.Description.Id.Names. The bundle uses the name
            // for both languages, with the sprite of the same name.
            var lines = ItemProperties.Description.Id.Names.Select(n => new ItemProperties.LineDescription { text = Build.Bundle(n, n), sprite = Build.Sprite(n) }).ToArray();
            // true includes inactive objects in the search; the one found is the ItemProperties
            // added to PropertiesWindow in HudWindows.
            var properties = hud.GetComponentInChildren<ItemProperties>(true);
            properties.Set("moneyString", Build.Bundle("Price: {0:0} RU", "Цена: {0:0} RU")).Set("questItemString", Build.Bundle("Quest item", "Квестовый предмет"))
                .Set("weightString", Build.Bundle("Weight: {0:0.##} kg", "Вес: {0:0.##} кг")).Set("customDescriptions", new List<ItemProperties.CustomLineDescription>())
                .Get<object>("lineDescription").Set("description", lines);
        }

        static CellHolder Cells(GameObject parent, string name, WearState state)
        {
            return parent.Ui(name, typeof(CellHolder)).GetComponent<CellHolder>().Set("state", state);
        }

        static void Exit(GameObject window, UIManager ui, string name)
        {
            // Wired by method name, so the handler stays on the button's onClick as a persistent
            // listener.
            Engine.AddPersistentListener(window.Button(name, "Close").onClick, ui, "OnEqupmentExitClick");
        }

        static EqupmentFrame Frame(GameObject parent, string name, WearTypes type, int slot = -1, bool quick = false)
        {
            var go = parent.Icon(name).gameObject;
            // Quick frames get EqupmentFrameQuickSelect and the others EqupmentFrame.
            var frame = (EqupmentFrame)go.AddComponent(quick ? typeof(EqupmentFrameQuickSelect) : typeof(EqupmentFrame));
            return frame.Set("type", type).Set("slot", slot);
        }

        // What a worn special item puts on the player: the detector with its readout, the artefact's effects.
        static void SpecialItemPrefabs()
        {
            // The detector searches for radiation, and its readout is a UI child with Text,
            // SpecialItemCanvas and DetectorText.
            var detector = Engine.CreatePrefab("Detector");
            detector.AddComponent<ZoneDetector>().Set("searchingType", DamageInfo.DamageType.Radiation);
            detector.Ui("DetectorReadout", typeof(Text), typeof(SpecialItemCanvas), typeof(DetectorText));
            // Registered as "Special/Detector"; the artefact below goes under "Special/Artefact".
            Engine.RegisterResource("Special/Detector", detector);
            var artefact = Engine.CreatePrefab("Artefact");
            artefact.AddComponent<HealPlayerFeature>();
            artefact.AddComponent<IrradiatePlayerFeature>();
            Engine.RegisterResource("Special/Artefact", artefact);
        }

        static void Items()
        {
            // Box stands at (3, 0.5, -3) with item index 1 on its SaveKey.
            Holder("Box", typeof(Box), new Vector3(3f, 0.5f, -3f), 1).Set("m_name", Build.Bundle("Box", "Ящик")).Set("m_photo", Build.Sprite("box photo"))
                .Set("m_openSound", Build.Clip("box open")).Set("m_closeSound", Build.Clip("box close"));
            // 8000 rounds (88 kg) for the carry-weight limits.
            Holder("AmmoCrate", typeof(Box), new Vector3(4f, 0.5f, -24f), 11).Set("m_name", Build.Bundle("Ammo crate", "Ящик патронов"));

            // One recipe list is shared by the workbench's recipe group and the level's
            // RecipeBook.
            var book = Recipes();
            // The failure group holds one recipe, Trash, which always gives one ScrapMetal
            // (probability 1).
            var failures = ScriptableObject.CreateInstance<RecipeGroup>().Set("recipes", new List<Recipe> { MakeRecipe("Trash", Recipe.RecipeType.Single, Result("ScrapMetal", 1f)) });
            Holder("Workbench", typeof(Workbench), new Vector3(-3f, 0.5f, -3f), 3).Set("m_name", Build.Bundle("Workbench", "Верстак")).Set("m_photo", Build.Sprite("workbench photo"))
                .Set("recipeGroups", new List<RecipeGroup> { ScriptableObject.CreateInstance<RecipeGroup>().Set("recipes", book) })
                .Set("failureGroups", new List<RecipeGroup> { failures });
            Build.Root("RecipeBook", typeof(RecipesHolder)).GetComponent<RecipesHolder>().Set("recipes", book);
            // The listener is created as a bare root object with no settings.
            Build.Root("InventoryListener", typeof(InventoryListener));
        }

        // The recipe book in the palmtop's place for it: RecipesPanel lists what the level's RecipesHolder holds.
        static void PalmtopRecipes(GameObject place)
        {
            // The icon prefab goes into the item prefab, and the item prefab into the list's
            // RecipesPanel.
            var icon = Build.UiPrefab("RecipeIcon");
            var probability = icon.Ui("Probability");
            icon.AddComponent<RecipeItemIcon>().Set("image", icon.AddComponent<Image>()).Set("probabilityPanel", probability.transform)
                .Set("probabilityText", probability.Text("Percent", "")).Set("countText", icon.Text("Count", ""));
            var item = Build.UiPrefab("RecipeItem");
            item.AddComponent<RecipeItem>().Set("recipeItemText", item.Text("RecipeName", "")).Set("iconPrefab", icon)
                .Set("recipeIngredientsPanel", item.Ui("Ingredients", typeof(HorizontalLayoutGroup)).transform)
                .Set("recipeResultsPanel", item.Ui("Results", typeof(HorizontalLayoutGroup)).transform);
            place.Ui("RecipeList", typeof(RecipesPanel)).GetComponent<RecipesPanel>().Set("recipeItemPrefab", item);
        }

        static Component Holder(string name, System.Type type, Vector3 position, int itemIndex)
        {
            // Every holder gets a BoxCollider, a SaveKey and its own component, and the return
            // value is that component.
            var go = Build.Root(name, position, typeof(BoxCollider), typeof(SaveKey), type);
            go.GetComponent<SaveKey>().Set("itemIndex", itemIndex);
            return go.GetComponent(type);
        }

        // Three scrap metal make a battery; two canned meat and two water make three rusks (an assembly).
        static List<Recipe> Recipes()
        {
            // Both recipes give their result with probability 1.
            return new List<Recipe>
            {
                MakeRecipe("Battery", Recipe.RecipeType.Single, Result("Battery", 1f), Ingredient("ScrapMetal", 3)),
                MakeRecipe("Rusks", Recipe.RecipeType.Assembly, Result("Rusks", 1f, 3), Ingredient("CannedMeat", 2), Ingredient("Water", 2)),
            };
        }

        static Recipe MakeRecipe(string name, Recipe.RecipeType type, Recipe.ResutingCraftInfo result, params Recipe.CraftItemInfo[] ingredients)
        {
            // Each recipe has exactly one result.
            return new Recipe { RecipeName = name, Type = type, Ingredients = ingredients.ToList(), ResultingItems = new List<Recipe.ResutingCraftInfo> { result } };
        }

        /// <summary>
        /// Needs a prefab at Resources path "Icons/" + item with an Image, and takes that Image's
        /// sprite.
        /// </summary>
        static Sprite ItemSprite(string item) { return Resources.Load<GameObject>("Icons/" + item).GetComponent<Image>().sprite; }

        static Recipe.CraftItemInfo Ingredient(string item, int count) { return new Recipe.CraftItemInfo { Image = ItemSprite(item), Count = count }; }

        static Recipe.ResutingCraftInfo Result(string item, float probability, int count = 1)
        {
            // The prefab name is built as "PickUps/" + item + ".prefab", so Battery gives
            // "PickUps/Battery.prefab".
            return new Recipe.ResutingCraftInfo { Image = ItemSprite(item), Count = count, Probability = probability, PrefabName = "PickUps/" + item + ".prefab" };
        }
    }
}
