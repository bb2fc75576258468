// The main-menu scene: new game, resume, quit, loading progress, language, graphics settings and a link.
using QualityManagment;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utility;

namespace GameHost
{
    /// <summary>
    /// Builds the main-menu scene at runtime and wires each control as a persistent listener, as
    /// the inspector would.
    /// </summary>
    public static class MainMenu
    {
        public static void Build()
        {
            var canvas = GameHost.Build.Root("Canvas", typeof(RectTransform), typeof(Canvas));
            canvas.Text("Title", "Main menu").Localized("Main menu", "Главное меню");

            var menu = canvas.Ui("Menu", typeof(MainMenuController)).GetComponent<MainMenuController>();
            // New Game and Resume both pass Scenes.Level1 to their handlers. Quit takes no
            // argument.
            Click(canvas.Button("NewGame", "New Game", "Новая игра"), menu, "OnNewGameClick", Scenes.Level1);
            Click(canvas.Button("Resume", "Resume", "Продолжить"), menu, "OnResumeGameClick", Scenes.Level1);
            Click(canvas.Button("Quit", "Quit", "Выход"), menu, "Quit", null);

            var loading = canvas.Text("Loading", "Loading...").Localized("Loading...", "Загрузка...").gameObject;
            var bar = loading.Ui("LoadingBar", typeof(Slider)).GetComponent<Slider>();
            // The loading text starts hidden. onStartLoading later calls SetActive(true) on it,
            // and onLoading's float drives the bar's value.
            loading.SetActive(false);
            Engine.AddPersistentListener(menu.Get<UnityEvent>("onStartLoading"), loading, "SetActive", true);
            Engine.AddPersistentListener(menu.Get<FloatEvent>("onLoading"), bar, "value");

            var graphics = Settings(canvas);
            // vSyncCount 0 together with targetFrameRate 30 are handed to GraphicsInitializator.
            graphics.AddComponent<GraphicsInitializator>().Set("vSyncCount", 0).Set("targetFrameRate", 30);
            var effects = canvas.Text("Effects", "Shader effects").gameObject;
            // The shaderModel30 event sets the "Shader effects" text active or inactive.
            Engine.AddPersistentListener(graphics.AddComponent<ShaderModelChecker>().Get<ShaderModelEvent>("shaderModel30"), effects, "SetActive");

            var site = canvas.Button("Site", "Web site");
            Click(site, site.gameObject.AddComponent<URLOpener>(), "OpenURL", "https://example.com/");
        }

        // The language and graphics buttons (the in-game options page has them too); returns the graphics object.
        public static GameObject Settings(GameObject canvas)
        {
            // One LanguageSwitcher button is made per language. The English button is labelled
            // "English", and the other is labelled with the Russian label.
            foreach (var language in new[] { SystemLanguage.English, SystemLanguage.Russian })
            {
                var b = canvas.Button(language.ToString(), language == SystemLanguage.English ? "English" : "Русский");
                Click(b, b.gameObject.AddComponent<LanguageSwitcher>().Set("language", language), "Switch", null);
            }

            var graphics = canvas.Ui("Graphics", typeof(QualityManager), typeof(GraphicsSwitcher));
            var switcher = graphics.GetComponent<GraphicsSwitcher>();
            string[] levels = { "Low", "Medium", "High" };
            var variants = new System.Collections.Generic.List<QualityLevelChangeHandler>();
            // The loop index is the level passed to SwitchGraphicsLevel: 0 for Low, 1 for Medium,
            // 2 for High. The handlers are added in the same order, so entry i of the list belongs
            // to level i.
            for (int i = 0; i < levels.Length; i++)
            {
                Click(canvas.Button("Graphics" + levels[i], "Graphics: " + levels[i]), switcher, "SwitchGraphicsLevel", i);
                var detail = canvas.Text(levels[i] + "Detail", levels[i] + " detail").gameObject;
                var variant = new QualityLevelChangeHandler().Set("onChanged", new QualityLevelEvent());
                // Each level's handler sets its own detail text active or inactive through
                // OnChanged.
                Engine.AddPersistentListener(variant.OnChanged, detail, "SetActive");
                variants.Add(variant);
            }
            graphics.AddComponent<QualityChangeHandler>().Set("onQualityChanged", variants);
            Click(canvas.Button("QualityLow", "Quality: Very Low"), switcher, "SwitchQuality", 0);
            // The top quality index is read from QualitySettings.names when the menu is built.
            // With six quality levels, for example, it is 5.
            Click(canvas.Button("QualityHigh", "Quality: Ultra"), switcher, "SwitchQuality", QualitySettings.names.Length - 1);
            return graphics;
        }

        // The button's onClick as the inspector sets it.
        static void Click(Button button, Object target, string method, object argument)
        {
            // A null argument registers a method with no parameters, which is why Quit and
            // LanguageSwitcher.Switch receive null here.
            if (argument == null) Engine.AddPersistentListener(button.onClick, target, method);
            else Engine.AddPersistentListener(button.onClick, target, method, argument);
        }
    }
}
