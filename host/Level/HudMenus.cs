// The HUD's menus: the layout of the movable buttons, the options page, the death window, the sell pop-up and the palmtop.
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class Level
    {
        static void HudMenus(GameObject hud)
        {
            // Where the movable buttons sit, in pixels from the centre of the 1024 x 576 screen.
            var layout = new (string, float, float)[]
            {
                ("Look", 300f, 0f), ("Jump", 420f, -200f), ("Run", -420f, -200f), ("Inventory", -420f, 200f), ("Flashlight", -300f, 200f),
                ("Binoculars", -180f, 200f), ("Weapon/Fire", 420f, -60f), ("Weapon/Zoom", 300f, -120f), ("Weapon/Reload", 300f, -240f), ("Weapon/HideWeapon", 180f, -240f),
            };
            // Each name must already exist, or Find returns null; Hud builds these buttons before
            // calling HudMenus. Jump, for example, sits 420 px right of the centre and 200 px
            // below it.
            foreach (var (name, x, y) in layout) hud.transform.Find(name).localPosition = new Vector3(x, y, 0f);

            var options = hud.transform.Find("OptionsWindow").gameObject;
            // Look sensitivity runs from 0.5 to 20 and zoom sensitivity from 0.1 to 5.
            options.GetComponent<OptionsWindow>().Set("sensivity", Slider(options, "Sensitivity", "Look sensitivity", 0.5f, 20f))
                .Set("zoomSensivity", Slider(options, "ZoomSensitivity", "Zoom sensitivity", 0.1f, 5f));
            MainMenu.Settings(options);

            var dead = hud.transform.Find("DeathWindow").gameObject;
            dead.GetComponent<PopUpPlayerDie>().Set("restart", dead.Button("Restart", "Restart"));

            var sell = hud.transform.Find("SellPopUp").gameObject;
            // The question's format takes the trader's money as its one argument, {0:N2}.
            sell.GetComponent<PopUpSell>().Set("question", sell.Text("Question", "")).Set("yes", sell.Button("Yes", "Yes")).Set("no", sell.Button("No", "No"))
                .Set("questionFormat", Build.Bundle("The trader has only {0:N2} RU. Sell everything for it?", "У торговца только {0:N2} RU. Продать всё за эти деньги?"));

            // The palmtop prefab is built once here, and the button is given it.
            hud.transform.Find("Palmtop").GetComponent<PaltopButton>().Set("palmtopPrefab", Palmtop());
        }

        static Slider Slider(GameObject parent, string name, string label, float min, float max)
        {
            // The label is made before the slider, as a sibling under the same parent.
            parent.Text(name + "Label", label);
            var slider = parent.Ui(name, typeof(Slider)).GetComponent<Slider>();
            slider.minValue = min;
            slider.maxValue = max;
            return slider;
        }

        // The palmtop prefab with the quest log and the recipe book.
        static GameObject Palmtop()
        {
            // A prefab with its own CanvasGroup, unlike the scene windows.
            var palmtop = Build.UiPrefab("Palmtop", typeof(CanvasGroup));
            palmtop.Text("Title", "Palmtop").Localized("Palmtop", "Наладонник");
            PalmtopQuestLog(palmtop.Ui("QuestLog"));
            PalmtopRecipes(palmtop.Ui("Recipes"));
            // The Close button's onClick is wired persistently, by method name, to the Palmtop
            // component added here.
            Engine.AddPersistentListener(palmtop.Button("ClosePalmtop", "Close").onClick, palmtop.AddComponent<Palmtop>(), "Close");
            return palmtop;
        }
    }
}
