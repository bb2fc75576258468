// The HUD on the player rig: UIManager and GameUI with every inspector reference, built part by part and window by window.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class Level
    {
        static void Hud(GameObject player)
        {
            var hud = player.Ui("HUD", typeof(Canvas), typeof(CanvasGroup), typeof(UIManager), typeof(GameUI));
            // The UIManager is configured through Set with the player's Player component and a
            // two-language bundle. The returned value is what the Hud parts below configure.
            var ui = hud.GetComponent<UIManager>().Set("m_player", player.GetComponent<Player>()).Set("usedString", Build.Bundle("Used: ", "Использовано: "));
            // The order matters, because later parts look up by path what earlier ones made.
            // HudStats finds EquipmentWindow/EquipmentHPBar from HudWindows. HudTopBar finds
            // BottomBar and the Look, Run and Weapon/ buttons from HudStats, HudControls and
            // HudWeapon. HudMenus and HudItems fill the windows and the Palmtop button made before
            // them. A missing path makes transform.Find return null.
            HudWindows(hud, ui);
            HudStats(hud, ui, player);
            HudControls(hud, ui);
            HudWeapon(hud, ui);
            HudTopBar(hud, ui);
            HudViews(hud, ui);
            HudCheats(hud);
            HudMenus(hud);
            HudItems(hud, ui, player);
        }

        // A window hidden by its CanvasGroup until the game shows it.
        static GameObject Hidden(GameObject hud, string name, params Type[] components)
        {
            // The CanvasGroup is added first so alpha can be set to 0. The window stays active, so
            // Find and FindObjectsOfType still reach it, while Visible and screen treat it as
            // hidden.
            var go = hud.Ui(name, typeof(CanvasGroup));
            go.GetComponent<CanvasGroup>().alpha = 0f;
            // Extra components are added after the group, in the order given.
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        // An image; with a sprite it is an icon that `screen` shows.
        static Image Icon(this GameObject parent, string name, string sprite = null)
        {
            var image = parent.Ui(name, typeof(Image)).GetComponent<Image>();
            // Without a sprite the image is blank, and screen skips it.
            if (sprite != null) image.sprite = Build.Sprite(sprite);
            return image;
        }

        // A bar that the game fills.
        static Image Bar(this GameObject parent, string name, string sprite = null)
        {
            var image = parent.Icon(name, sprite);
            // Starting full means screen prints no percent until the fill drops below 1.
            image.type = Image.Type.Filled;
            image.fillAmount = 1f;
            return image;
        }

        static EventTrigger Trigger(this GameObject parent, string name)
        {
            // The Image beside the trigger is what HudControls and HudWeapon give as
            // targetGraphic.
            return parent.Ui(name, typeof(Image), typeof(EventTrigger)).GetComponent<EventTrigger>();
        }

        // Inventory, equipment, drop bag, shop, pop-ups, options and death windows.
        static void HudWindows(GameObject hud, UIManager ui)
        {
            Hidden(hud, "InventoryWindow", typeof(Inventory));
            Hidden(hud, "EquipmentWindow", typeof(Equpment)).Bar("EquipmentHPBar");
            Hidden(hud, "BagWindow", typeof(DropBag));
            // One window per type, named from the enum (BuyWindow, SellWindow). HudItems later
            // reaches their cell holders by these paths.
            foreach (var type in new[] { Window.Type.Buy, Window.Type.Sell })
            {
                var w = Hidden(hud, type + "Window", typeof(Window));
                // The buy or sell button is named and labelled with the type itself, such as
                // "Buy".
                w.GetComponent<Window>().Set("type", type).Set("photo", w.Icon("Photo")).Set("bottomText", w.Text("Weight", ""))
                    .Set("allItems", w.Ui("AllItems", typeof(CellHolder)).GetComponent<CellHolder>())
                    .Set("selectedItems", w.Ui("SelectedItems", typeof(CellHolder)).GetComponent<CellHolder>())
                    .Set("button", w.Button(type.ToString(), type.ToString())).Set("discription", w.Text("Total", "")).Set("totalMoney", w.Text("Money", ""));
                ui.Set(type == Window.Type.Buy ? "buyWindow" : "sellWindow", w.GetComponent<Window>());
            }
            ui.Set("popUp", Hidden(hud, "ActionPopUp", typeof(ActionPopUp)).GetComponent<ActionPopUp>());
            ui.Set("howManyWindow", Hidden(hud, "HowManyWindow", typeof(PopUpHowMany)).GetComponent<PopUpHowMany>());
            ui.Set("popUpSell", Hidden(hud, "SellPopUp", typeof(PopUpSell)).GetComponent<PopUpSell>());
            ui.Set("options", Hidden(hud, "OptionsWindow", typeof(OptionsWindow)).GetComponent<OptionsWindow>());

            // PropertiesWindow is made without components. ItemProperties is added after the Line
            // child is built, and HudItems finds it again through GetComponentInChildren.
            var properties = Hidden(hud, "PropertiesWindow");
            // One ItemPropertiesLine serves as the line that ItemProperties is given.
            var line = properties.Ui("Line", typeof(ItemPropertiesLine));
            line.GetComponent<ItemPropertiesLine>().Set("skin", line.Icon("Icon")).Set("text", line.Text("Text", "")).Set("count", line.Text("Count", ""));
            ui.Set("propretiesWindow", properties.AddComponent<ItemProperties>().Set("close", properties.Button("CloseProperties", "Close"))
                .Set("line", line.GetComponent<ItemPropertiesLine>()).Set("itemName", properties.Text("ItemName", "")).Set("description", properties.Text("Description", ""))
                .Set("weight", properties.Text("ItemWeight", "")).Set("price", properties.Text("Price", "")));

            var dead = Hidden(hud, "DeathWindow", typeof(PopUpPlayerDie));
            // The English text goes in as built, and Localized adds the English and Russian pair.
            dead.Text("Title", "You are dead").Localized("You are dead", "Вы погибли");
            ui.Set("deadWindow", dead.GetComponent<PopUpPlayerDie>());
        }

        // Health, energy, hunger, thirst, bleeding, overload, damage flash and arrow (the bottom bar).
        static void HudStats(GameObject hud, UIManager ui, GameObject player)
        {
            var bar = hud.Ui("BottomBar");
            // Get<object> reaches the UIManager's nested hp object, and the Sets go onto it. The
            // equipment copy of the bar is found by path, so HudWindows must have run.
            ui.Get<object>("hp").Set("hp", bar.Text("HP", "100%")).Set("hp_slider", bar.Bar("HPBar"))
                .Set("hp_slider_Equpment", hud.transform.Find("EquipmentWindow/EquipmentHPBar").GetComponent<Image>());
            ui.Get<object>("energy").Set("energy", bar.Text("Energy", "100%")).Set("energy_slider", bar.Bar("EnergyBar"));
            var hungry = player.GetComponent<HungryHandler>();
            // The icons are assigned straight onto the player's HungryHandler levels, so the
            // player must already carry HungryHandler and BleedingHandler.
            hungry.HungryLevel.skin = bar.Icon("Hunger", "hunger");
            hungry.ThirstyLevel.skin = bar.Icon("Thirst", "thirst");
            player.GetComponent<BleedingHandler>().Set("image", bar.Icon("Bleeding", "bleeding"));
            var overload = bar.Text("Overload", "Overloaded").Localized("Overloaded", "Перегруз");
            // Disabled, so screen skips it, because isActiveAndEnabled is false.
            overload.enabled = false;
            ui.Set("overload", overload);

            var arrow = hud.Ui("DamageArrow");
            // The damage arrow is a holder transform with its icon as a child, and both are given
            // to damageView.
            ui.Get<object>("damageView").Set("fullScreenSplash", hud.Icon("DamageFlash", "damage flash")).Set("splashImage", hud.Icon("DeathSplash", "blood"))
                .Set("arrow", arrow.transform).Set("arrowImage", arrow.Icon("Arrow", "damage arrow"));
        }

        // Look, jump, walk/run, inventory, flashlight, binoculars, help and palmtop.
        static void HudControls(GameObject hud, UIManager ui)
        {
            // An empty label; the LookButton component is added to the button's own object.
            var look = hud.Button("Look", "");
            look.gameObject.AddComponent<LookButton>();
            ui.Set("lookButton", look.GetComponent<LookButton>());
            var jump = hud.Trigger("Jump");
            ui.Get<object>("jumpTrigger").Set("eventTrigger", jump).Set("targetGraphic", jump.GetComponent<Image>());
            var run = hud.Button("Run", "Run");
            // The icon starts without a sprite, and the walk and run sprites are handed over
            // beside it.
            ui.Get<object>("moveStateButton").Set("button", run).Set("icon", run.gameObject.Icon("Icon")).Set("moveSkin", Build.Sprite("walk")).Set("runSkin", Build.Sprite("run"));
            var inventory = hud.Button("Inventory", "Inventory");
            ui.Get<object>("inventoryButton").Set("button", inventory).Set("skin", inventory.gameObject.Icon("Skin", "bag")).Set("startSkin", Build.Sprite("bag"))
                .Set("overLoadSkin", Build.Sprite("bag overloaded")).Set("stuckSkin", Build.Sprite("bag stuck"));
            ui.Set("flashlight", hud.Button("Flashlight", "Flashlight")).Set("binocularsButton", hud.Button("Binoculars", "Binoculars"));

            var help = hud.Ui("Help", typeof(Image), typeof(UIControl));
            // The help control is not set by name but added to the UIManager's Controls list, with
            // "InputHelp" as its button.
            ui.Controls.Add(help.GetComponent<UIControl>().Set("button", "InputHelp"));
            ui.Set("inputButtonsDescription", hud.Text("InputHelpText", "Move: stick, look: drag, Jump, Run, Look to use, Inventory, Flashlight"));
            // Only the component is added here; HudMenus gives it its palmtop prefab.
            hud.Button("Palmtop", "Palmtop").gameObject.AddComponent<PaltopButton>();
        }

        // Fire, zoom, reload, hide, next and previous weapon, the weapon's picture and ammo count.
        static void HudWeapon(GameObject hud, UIManager ui)
        {
            var weapon = hud.Ui("Weapon");
            var fire = weapon.Trigger("Fire");
            // fireTrigger is a new UIManager.FireTrigger holding the Fire trigger and its Image.
            // The other buttons sit under Weapon, so their paths begin "Weapon/".
            ui.Get<object>("playerWeapon").Set("fireTrigger", new UIManager.FireTrigger().Set("eventTrigger", fire).Set("targetGraphic", fire.GetComponent<Image>()))
                .Set("hideWeapon", weapon.Button("HideWeapon", "Hide")).Set("nextWeapon", weapon.Button("NextWeapon", ">")).Set("previosWeapon", weapon.Button("PreviousWeapon", "<"))
                .Set("reload", weapon.Button("Reload", "Reload")).Set("zoom", weapon.Button("Zoom", "Zoom")).Set("skin", weapon.Icon("WeaponSkin")).Set("ammo", weapon.Text("Ammo", ""));
        }

        // GameUI: the top bar (options, settings, layout edit, exit) and the buttons the layout editor moves.
        static void HudTopBar(GameObject hud, UIManager ui)
        {
            var top = hud.Ui("TopBar");
            var options = top.Button("Options", "Options");
            var close = top.Button("CloseOptions", "Back");
            var settings = top.Button("Settings", "Settings");
            var edit = top.Button("EditButtons", "Edit buttons");
            var exit = top.Button("Exit", "Exit");
            // Only Options stays active. The other four are inactive, so Find and screen cannot
            // reach them while they stay inactive.
            foreach (var b in new[] { close, settings, edit, exit }) b.gameObject.SetActive(false);
            // Paths under the HUD; each must exist by now and match an entry in HudMenus' layout.
            string[] movable = { "Look", "Jump", "Run", "Inventory", "Flashlight", "Binoculars", "Weapon/Fire", "Weapon/Zoom", "Weapon/Reload", "Weapon/HideWeapon" };
            ui.Set("mainUI", hud.GetComponent<GameUI>());
            // GameUI sits on the HUD itself. bottomBar is the BottomBar made in HudStats.
            hud.GetComponent<GameUI>().Set("openOptions", options).Set("closeOptions", close).Set("totalSettings", settings).Set("buttonsSettings", edit).Set("exitGame", exit)
                .Set("saveButtons", hud.Button("SaveButtons", "Save layout")).Set("editModeDescription", hud.Text("EditHelp", "Drag the buttons, then save"))
                .Set("topBar", top.transform).Set("bottomBar", hud.transform.Find("BottomBar"))
                .Set("optionsBacklight", options.gameObject.Icon("Backlight")).Set("settingsBacklight", settings.gameObject.Icon("Backlight"))
                .Set("defaultUIItems", new[] { (RectTransform)options.transform }).Set("optionsUIItems", new[] { close, settings, edit, exit }.Select(b => (RectTransform)b.transform).ToArray())
                .Set("gameButton", movable.Select(n => (RectTransform)hud.transform.Find(n)).ToArray());
        }

        // Crosshair, toasts, loading splash, binoculars, sniper scope and reflex sight.
        static void HudViews(GameObject hud, UIManager ui)
        {
            var crosshair = hud.Ui("Crosshair", typeof(Crosshair));
            crosshair.GetComponent<Crosshair>().Set("image", crosshair.Icon("Image", "crosshair"));
            ui.Set("crosshair", crosshair.GetComponent<Crosshair>());
            var toast = hud.Text("Toast", "");
            // FadeText goes on the Toast text's own object.
            ui.Set("fadeText", toast.gameObject.AddComponent<FadeText>());
            var splash = hud.Ui("LoadingSplash");
            splash.Text("Title", "Loading...").Localized("Loading...", "Загрузка...");
            ui.Get<object>("lvlSplashScreen").Set("root", splash.transform).Set("progressbar", splash.Bar("LoadingBar"));
            ui.Set("binoculars", Hidden(hud, "BinocularsView", typeof(Binoculars)).GetComponent<Binoculars>());
            var sniper = hud.Ui("SniperView");
            ui.Get<object>("sniperView").Set("scope", sniper.Icon("Scope", "scope")).Set("zoomX1", sniper.Button("ZoomX1", "x1"))
                .Set("zoomX2", sniper.Button("ZoomX2", "x2")).Set("zoomX3", sniper.Button("ZoomX3", "x3"));
            var reflex = hud.Icon("ReflexSight", "reflex sight");
            // Disabled, so screen does not list it as an icon while it stays disabled.
            reflex.enabled = false;
            ui.Get<object>("reflexSightView").Set("scope", reflex);
        }

        // The cheat console: a line typed into "Cheat" (e.g. `type Cheat energy 5`) and the reply under it.
        static void HudCheats(GameObject hud)
        {
            var cheat = hud.Ui("Cheat", typeof(InputField), typeof(CheatManager));
            // The reply Text is made on the HUD next to Cheat, not inside it.
            cheat.GetComponent<CheatManager>().Set("input", cheat.GetComponent<InputField>()).Set("reply", hud.Text("CheatReply", ""));
        }
    }
}
