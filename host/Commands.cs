// The typed commands, one a line, standing for the player's touches and keys; each runs a few frames after.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameHost
{
    public static class Commands
    {
        /// <summary>
        /// Frames stepped after every command that leaves the switch by break; frames, screen, quit
        /// and the usage reply return early and skip this step.
        /// </summary>
        const int FramesAfter = 10;
        /// <summary>
        /// Printed for an unknown command, and also when a number does not parse or a command has
        /// too few words.
        /// </summary>
        const string Usage = "Commands: tap NAME, hold NAME, release NAME, key NAME, move X Y N (N 0: held), turn YAW PITCH, face NAME, walkto NAME, type NAME TEXT, drag NAME X Y, pull NAME X Y, wheel N, frames N, screen, quit";

        // Runs one line; false when the program ends (quit, or the game quit).
        public static bool Run(string line)
        {
            // A blank line is not echoed and does nothing, and the program goes on.
            line = line.Trim();
            if (line.Length == 0) return true;
            Console.WriteLine("> " + line);
            // Only the first space splits the command from the rest. The rest keeps its inner
            // spaces, so names such as "Slot 1" survive. words drops empty entries, so "drag  Box
            // 10 20" gives the command drag and the words Box, 10 and 20.
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            var words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (command)
                {
                    // The target is looked up once and used for both halves. One frame separates
                    // the down from the up and click, so handlers see them on different frames.
                    case "tap": var target = Find(rest, true); Pointer(target, true, false); Engine.Frame(); Pointer(target, false, true); break;
                    case "hold": Pointer(Find(rest, true), true, false); break;
                    case "release": Pointer(Find(rest, true), false, true); break;
                    // The last two words are the pixel delta and everything before them is the
                    // name. For example, "pull Weapon/Fire 40 -10" pulls Weapon/Fire by (40, -10).
                    // With fewer than two words the index goes negative, and the catch below
                    // prints the usage.
                    case "pull": Pull(string.Join(" ", words.Take(words.Length - 2)), new Vector2(F(words[words.Length - 2]), F(words[words.Length - 1]))); break;
                    // The same name is pressed for exactly one frame as both a button and a key.
                    case "key": Key(rest, true); Engine.Frame(); Key(rest, false); break;
                    // N goes through int.Parse, so "1.5" throws FormatException and only the usage
                    // is printed.
                    case "move": Move(F(words[0]), F(words[1]), int.Parse(words[2])); break;
                    case "turn": Turn(F(words[0]), F(words[1])); break;
                    case "face": Face(rest); break;
                    case "walkto": WalkTo(rest); break;
                    // The first word is the name and everything after it is the text, inner spaces
                    // included. "type Cheat energy 5" enters "energy 5" into Cheat.
                    case "type": Type(words[0], rest.Substring(words[0].Length).Trim()); break;
                    // The scroll axis is held for one frame, then cleared so it does not keep
                    // scrolling.
                    case "wheel": Engine.SetAxis("Mouse ScrollWheel", F(words[0])); Engine.Frame(); Engine.SetAxis("Mouse ScrollWheel", 0f); break;
                    case "drag": Drag(words[0], new Vector2(F(words[1]), F(words[2]))); break;
                    // Steps exactly N frames and skips the FramesAfter step below.
                    case "frames": Engine.Step(int.Parse(words[0])); return !Engine.QuitRequested;
                    case "screen": Screen(); return true;
                    case "quit": return false;
                    default: Console.WriteLine(Usage); return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Usage);
                return true;
            }
            // Reached only by commands that break out of the switch.
            Engine.Step(FramesAfter);
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// The invariant culture means "0.5" parses with a dot on any machine; "0,5" throws
        /// FormatException, which Run turns into the usage.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        // Shown: active, and no CanvasGroup above it hides it (or, for touches, lets them through).
        static bool Visible(GameObject go, bool touch)
        {
            // An inactive object is never shown, whatever its groups say.
            if (!go.activeInHierarchy) return false;
            // Climbs from the object itself to the root. Disabled groups are skipped. An alpha of
            // 0 hides the object. For a touch, a group that does not block raycasts hides it as
            // well. A group with ignoreParentGroups stops the climb, so groups above it are not
            // asked.
            for (var t = go.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (g.alpha <= 0f || touch && !g.blocksRaycasts) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        // The active object of that name (or path end), shown ones first (a touch: UI ones only); else a shown text that reads so (a reply).
        static GameObject Find(string name, bool touch)
        {
            // FindObjectsOfType returns active objects only, so an inactive object can never be
            // found by name.
            var objects = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToList();
            // A name matches exactly or as the end of the path, so "Weapon/Fire" picks the Fire
            // under Weapon; the "/" keeps "Fire" from matching "Misfire". A touch keeps only
            // RectTransform (UI) objects.
            var all = objects.Where(go => (go.name == name || Path(go).EndsWith("/" + name)) && (!touch || go.transform is RectTransform)).ToList();
            // The first visible match wins. Without a touch, a hidden match is the next choice.
            // Last comes a visible Text whose text equals the name exactly, so "tap OK" can hit a
            // button's label and let the events climb to the button.
            var found = all.FirstOrDefault(go => Visible(go, touch)) ?? (touch ? null : all.FirstOrDefault())
                ?? objects.FirstOrDefault(go => go.GetComponent<Text>() != null && go.GetComponent<Text>().text == name && Visible(go, touch));
            // Every caller returns when it gets null, so a miss prints this line and does nothing
            // more.
            if (found == null) Console.WriteLine("No " + (touch ? "visible " : "") + "object " + name);
            return found;
        }

        /// <summary>
        /// Builds the path from the root by recursion, such as "HUD/Weapon/Fire".
        /// </summary>
        static string Path(GameObject go) { return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name; }

        static void Pointer(GameObject go, bool down, bool up)
        {
            if (go == null) return;
            // One event object carries the down, up and click. pointerPress is the target and
            // eligibleForClick is set; the position is left at its default.
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerPress = go, eligibleForClick = true };
            // ExecuteHierarchy stops at the first object, the target or its nearest ancestor, that
            // handles the event.
            if (down) ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            if (up)
            {
                // Up goes before click, so handlers see a release first and then the click.
                ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
            }
        }

        // A finger on the object moves by (X, Y) pixels and stays down there (the pointer's drag events).
        static void Pull(string name, Vector2 delta)
        {
            var go = Find(name, true);
            if (go == null) return;
            // Down and drag are sent in the same frame and no up follows, so the finger stays down
            // until "release NAME".
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerPress = go, delta = delta, dragging = true };
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.dragHandler);
        }

        // An input button (Menu, Inventory, Slot 1, ...) or a key (F10, Space, ...).
        static void Key(string name, bool down)
        {
            // Both are set, so the name works whether the game reads it as an input button or as a
            // key.
            Engine.SetButton(name, down);
            Engine.SetKey(name, down);
        }

        // The stick for N frames; with N 0 it stays held until the next move.
        static void Move(float x, float y, int frames)
        {
            Engine.SetAxis("Horizontal", x);
            Engine.SetAxis("Vertical", y);
            // With N 0 the axes stay set across later commands until another move; "move 0 0 0"
            // lets go.
            if (frames == 0) return;
            // After N frames both axes are zeroed, so the stick does not keep pushing.
            Engine.Step(frames);
            Engine.SetAxis("Horizontal", 0f);
            Engine.SetAxis("Vertical", 0f);
        }

        static FPCamera PlayerCamera()
        {
            var camera = UnityEngine.Object.FindObjectOfType<FPCamera>();
            // Callers return on null, so without an FPCamera the look commands only print this
            // line.
            if (camera == null) Console.WriteLine("No player");
            return camera;
        }

        // A drag on the look pad for one frame: the look axes that turn the view by yaw and pitch (up) degrees.
        static void Look(FPCamera camera, float yaw, float pitch)
        {
            // The wanted angles are divided by the rig's look sensitivity. For example, yaw 90
            // with sensitivity.x 3 sets Mouse X to 30.
            var sensitivity = camera.GetComponentInParent<FPInput>().MouseLookSensitivity;
            Engine.SetAxis("Mouse X", yaw / sensitivity.x);
            Engine.SetAxis("Mouse Y", pitch / sensitivity.y);
        }

        static void Turn(float yaw, float pitch)
        {
            var camera = PlayerCamera();
            if (camera == null) return;
            // Held for one frame and then zeroed, so the view turns once instead of every frame.
            Look(camera, yaw, pitch);
            Engine.Frame();
            Look(camera, 0f, 0f);
        }

        // Sets the drag that turns the view towards the target.
        static void Aim(FPCamera camera, Vector3 target)
        {
            var d = target - camera.transform.position;
            // pitch is the target's elevation above the horizontal, in degrees. localEulerAngles.x
            // runs 0 to 360 with looking down positive, so it is mapped to -180 to 180 and added.
            // Camera 10° down (x 10) and target level: look up 10. Camera 20° up (x 340 becomes
            // -20): look down 20.
            float pitch = Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg, x = camera.transform.localEulerAngles.x;
            // The yaw is the signed shortest turn from the camera's heading to the target's
            // heading, which Atan2(x, z) measures from +z. A heading of 350 toward a target at 10
            // gives +20, not -340.
            Look(camera, Mathf.DeltaAngle(camera.transform.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg), pitch + (x > 180f ? x - 360f : x));
        }

        static void Face(string name)
        {
            var camera = PlayerCamera();
            var target = Find(name, false);
            // Both lookups run before this check, so each missing one prints its own message.
            if (camera == null || target == null) return;
            Aim(camera, target.transform.position);
            Engine.Frame();
            Look(camera, 0f, 0f);
        }

        // Turns towards the object and walks until within 1.5 m of it (at most 20 s).
        static void WalkTo(string name)
        {
            var camera = PlayerCamera();
            var target = Find(name, false);
            if (camera == null || target == null) return;
            // Each pass is one frame: re-aim, then push forward for that frame. Both positions are
            // read afresh each time.
            for (int i = 0; i < 600; i++)
            {
                var d = target.transform.position - camera.transform.position;
                // Only horizontal distance counts, so a target above or below the player is still
                // reached.
                if (new Vector2(d.x, d.z).magnitude < 1.5f) break;
                Aim(camera, target.transform.position);
                Move(0f, 1f, 1);
            }
            // Clears the drag that the last Aim left set.
            Look(camera, 0f, 0f);
        }

        // A finger put on the object and moved to the screen point (pixels), in four frames.
        static void Drag(string name, Vector2 to)
        {
            // This is not a touch lookup, so hidden UI objects or world objects can be dragged
            // too.
            var go = Find(name, false);
            if (go == null) return;
            var from = Engine.ScreenPosition(go.transform);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0}: ({1:0}, {2:0}) -> ({3:0}, {4:0})", name, from.x, from.y, to.x, to.y));
            // Four frames: Began at the start, Moved to the midpoint, Moved to the end, Ended at
            // the end. From (100, 100) to (300, 100) the midpoint is (200, 100).
            var steps = new[] { (TouchPhase.Began, from), (TouchPhase.Moved, (from + to) / 2f), (TouchPhase.Moved, to), (TouchPhase.Ended, to) };
            foreach (var (phase, at) in steps)
            {
                Engine.SetTouches(new Touch { phase = phase, position = at });
                Engine.Frame();
            }
            // Called with no touches after the last frame, so no finger is left on the screen.
            Engine.SetTouches();
        }

        // Enters the line into the object's text field (types it, then Enter), or sets its slider.
        static void Type(string name, string text)
        {
            var go = Find(name, true);
            // A slider wins: the text must parse as an invariant-culture float, and no submit
            // follows.
            var slider = go == null ? null : go.GetComponent<Slider>();
            if (slider != null) { slider.value = F(text); return; }
            // Otherwise the first component found through reflection to have a public string
            // "text" property takes the text. Submit is then sent to that object alone, not to its
            // parents.
            var field = go == null ? null : go.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetProperty("text", typeof(string)) != null);
            if (field == null) return;
            field.GetType().GetProperty("text", typeof(string)).SetValue(field, text);
            ExecuteEvents.Execute(go, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
        }

        // What the player sees: texts (by the button they are on, else their own name), bars, windows, what can be touched.
        static void Screen()
        {
            Console.WriteLine("Screen (" + SceneManager.GetActiveScene().name + "):");
            var player = UnityEngine.Object.FindObjectOfType<FPController>();
            if (player != null)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  you: at ({0:0.#}, {1:0.#}, {2:0.#}) facing {3:0}°", player.transform.position.x, player.transform.position.y, player.transform.position.z, player.transform.eulerAngles.y));
            // Empty, transparent and hidden texts are skipped. Each text is named after its Owner,
            // so a button label prints under the button's name. Newlines become " / " to keep one
            // line per text.
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (text.isActiveAndEnabled && text.text.Length > 0 && text.color.a > 0f && Visible(text.gameObject, false))
                    Console.WriteLine("  " + Owner(text.gameObject).name + ": " + text.text.Replace("\n", " / "));
            foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>())
                if (Visible(slider.gameObject, false)) Console.WriteLine("  " + slider.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            // Prints the sprite name, its tint and, for a Filled image below full, the rounded
            // percent: fillAmount 0.456 prints " 46%". Engine.GetAlpha must also be above 0.
            List("icons", UnityEngine.Object.FindObjectsOfType<Image>()
                .Where(i => i.sprite != null && i.isActiveAndEnabled && i.color.a > 0f && Engine.GetAlpha(i) > 0f && Visible(i.gameObject, false)).Select(i => i.sprite.name + Tint(i.color) + (i.type == Image.Type.Filled && i.fillAmount < 1f ? " " + Mathf.RoundToInt(i.fillAmount * 100f) + "%" : "")));
            List("lights", UnityEngine.Object.FindObjectsOfType<Light>().Where(l => l.isActiveAndEnabled).Select(l => l.name));
            // Playing, unmuted, audible sources give their one-shot clips from Engine.GetOneShots
            // plus their own clip. List removes repeated names.
            List("hear", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && !a.mute && a.volume > 0f)
                .SelectMany(a => Engine.GetOneShots(a).Concat(a.clip != null ? new[] { a.clip } : new AudioClip[0])).Select(c => c.name));
            List("effects", UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.name));
            // Windows: pop-ups that say so, panels shown by their own CanvasGroup, and anything called a window.
            var windows = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .Where(c => (c is BaseUIWindow ? ((BaseUIWindow)c).isActive : c.GetType().Name.Contains("Window") || c.GetComponent<CanvasGroup>() != null && c.GetComponent<Canvas>() == null) && Visible(c.gameObject, false))
                .Select(c => c.name + " (" + c.GetType().Name + ")").Distinct();
            Console.WriteLine("  windows: " + string.Join(", ", windows));
            var touchable = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .Where(c => (c is IPointerClickHandler || c is IPointerDownHandler) && !(c is Selectable && !((Selectable)c).IsInteractable()) && Visible(c.gameObject, true))
                .Select(c => c.name).Distinct();
            Console.WriteLine("  touch: " + string.Join(", ", touchable));
        }

        static void List(string what, IEnumerable<string> names)
        {
            // Empty lists print nothing, while windows and touch always print a line.
            var shown = names.Distinct().ToList();
            if (shown.Count > 0) Console.WriteLine("  " + what + ": " + string.Join(", ", shown));
        }

        // The colour of an icon, when it is not white.
        static string Tint(Color c)
        {
            Color[] tints = { Color.white, Color.red, Color.green, Color.yellow, Color.black };
            string[] names = { "", " (red)", " (green)", " (yellow)", " (black)" };
            // Compares red, green and blue by squared distance and ignores alpha; the nearest tint
            // wins, and on a tie the earlier one. (0.9, 0.1, 0.1) is nearest red, and white gives
            // an empty name.
            var d = tints.Select(t => new Vector3(t.r - c.r, t.g - c.g, t.b - c.b).sqrMagnitude).ToList();
            return names[d.IndexOf(d.Min())];
        }

        static GameObject Owner(GameObject go)
        {
            // Walks up from the object itself; if nothing up to the root has a click or down
            // handler, the object is its own owner.
            for (var t = go.transform; t != null; t = t.parent)
                if (t.GetComponents<Component>().Any(c => c is IPointerClickHandler || c is IPointerDownHandler)) return t.gameObject;
            return go;
        }
    }
}
