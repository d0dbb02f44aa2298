// The host's start: registers the scenes and prefabs, loads the first scene, runs frames and reads
// typed commands on stdin as the player's touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Runs the game as a text-driven host: Main loads a scene and feeds each line of stdin to Run,
    /// which looks objects up with Find and turns each command into engine calls, button clicks or
    /// reflective member calls, then steps frames.
    /// </summary>
    public static class Program
    {
        /// <summary>Frames run after each command, so its effects (a key's down and up, a scene load) show.</summary>
        const int FramesPerCommand = 5;

        /// <summary>
        /// Returns 0 once input ends or a quit is requested. A failing command does not stop the
        /// loop.
        /// </summary>
        public static int Main(string[] args)
        {
            Scenes.RegisterAll();
            // The first program argument, when given, names the scene to load in place of
            // Scenes.First.
            EngineHost.LoadScene(args.Length > 0 ? args[0] : Scenes.First);
            // The loaded scene gets its frames before the first command is read, so its objects
            // are up by then.
            EngineHost.Step(FramesPerCommand);
            string line;
            // The loop ends when ReadLine returns null at the end of stdin, or as soon as the host
            // reports a quit request.
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Any exception from a command, such as a bad number or an unknown object, is
                // printed as one "error:" line and the next line is read.
                try { Run(line.Trim()); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            EngineHost.Quit();
            return 0;
        }

        /// <summary>Carries out one typed command; the tests call it too.</summary>
        public static void Run(string line)
        {
            // The line splits into at most four pieces, so the last argument of "call" keeps its
            // spaces. For example, "call Title SetText Take off" gives call, Title, SetText and
            // "Take off". Repeated spaces count as one.
            string[] words = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            // A blank line does nothing, not even a frame step.
            if (words.Length == 0) return;
            // Past the last word this yields null, which Find rejects with "which object?" and
            // float.Parse rejects with an exception.
            string arg(int i) => words.Length > i ? words[i] : null;
            switch (words[0])
            {
                case "click": Click(Find(arg(1))); break;
                case "call": Call(Find(arg(1)), arg(2), words.Length > 3 ? words[3] : null); break;
                case "key": EngineHost.Press(arg(1)); break;
                case "axis": EngineHost.SetAxis(arg(1), Number(arg(2))); break;
                case "touch":
                    // With one argument, touch presses a UIToolkit button by name. "!= true"
                    // reports both a missing button (null) and one whose Touch returned false,
                    // without throwing.
                    if (arg(2) == null) { if (UIToolkit.FindButton(arg(1))?.Touch() != true) Console.WriteLine("no touchable button " + arg(1)); break; }
                    // With two arguments, the same screen point goes both to the host's tap and to
                    // every UIToolkit hit test.
                    EngineHost.Tap(Number(arg(1)), Number(arg(2))); UIToolkit.TouchAt(new Vector2(Number(arg(1)), Number(arg(2)))); break;
                // Any argument other than "off", or none at all, pauses the app as if sent to the
                // background. "off" resumes it.
                case "background": EngineHost.Pause(arg(1) != "off"); break;
                // These commands return before the frame step below: wait runs its own time, show
                // and scene only print, and quit ends the host.
                case "wait": EngineHost.RunFor(Number(arg(1))); return;
                case "show": Show(Find(arg(1))); return;
                case "scene": ShowScene(); return;
                case "quit": EngineHost.Quit(); return;
                default: Console.WriteLine("commands: click <object> | call <object> <method> [arg] | key <KeyCode> | axis <name> <value> | touch <x> <y> | touch <image> | background on|off | wait <seconds> | show <object> | scene | quit"); return;
            }
            // Each command that acted (click, call, key, axis, touch, background) steps a few
            // frames so its effects show before the next line.
            EngineHost.Step(FramesPerCommand);
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same under any locale. A null or malformed
        /// string throws.
        /// </summary>
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Walks every object of the active scene depth-first, each parent before its children,
        /// with roots and children in their own order. Inactive objects are included. Roots are
        /// pushed reversed, and children from last to first, so the pops come out in order.
        /// </summary>
        static IEnumerable<Transform> All()
        {
            var stack = new Stack<Transform>(SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t;
                for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
            }
        }

        /// <summary>
        /// Builds the path from the root down, for example "Canvas/Briefing/BriefingPanel".
        /// </summary>
        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>An object by name (a prefab's copy answers to its prefab's name) or by path (a/b/c); active ones first; name#N is the N-th (from 0) of that name.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) throw new ArgumentException("which object?");
            // "hash > 0" leaves a name that starts with '#', or whose suffix is not a number, to
            // the plain lookup below.
            int hash = name.LastIndexOf('#'), nth;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
            {
                string baseName = name.Substring(0, hash);
                // The N-th count runs in traversal order over active and inactive objects alike;
                // "Text#1" is the second match. A negative N skips nothing.
                Transform t = All().Where(x => x.name == baseName || x.name == baseName + "(Clone)" || PathOf(x).EndsWith("/" + baseName)).Skip(nth).FirstOrDefault();
                if (t == null) throw new ArgumentException("no object '" + name + "'");
                return t.gameObject;
            }
            // Four forms match: the exact name, the name Instantiate gives a copy ("(Clone)"
            // appended), the full path, and a path ending in "/" plus the name.
            List<Transform> found = All().Where(t => t.name == name || t.name == name + "(Clone)" || PathOf(t) == name || PathOf(t).EndsWith("/" + name)).ToList();
            // The first active match in traversal order wins. Only when none is active does the
            // first inactive one get returned.
            Transform best = found.FirstOrDefault(t => t.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
            if (best == null) throw new ArgumentException("no object '" + name + "'");
            return best.gameObject;
        }

        /// <summary>
        /// Throws when the object has no Button. An inactive or non-interactable button only prints
        /// a line, so the command still steps frames. Invoke runs the listeners directly, with no
        /// pointer event.
        /// </summary>
        static void Click(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button == null) throw new ArgumentException(go.name + " has no Button");
            if (!go.activeInHierarchy || !button.interactable) { Console.WriteLine(go.name + " can't be clicked now"); return; }
            button.onClick.Invoke();
        }

        /// <summary>What an inspector event does: a public method with no argument or one, or a public field or property set.</summary>
        static void Call(GameObject go, string member, string value)
        {
            // The GameObject itself is searched first, then its components in their order. The
            // first one with a matching member takes the call.
            foreach (object target in new object[] { go }.Concat(go.GetComponents<Component>()))
            {
                Type type = target.GetType();
                // Matches a public method by name and by parameter count: none without a value,
                // one with a value, and then only if that parameter's type is convertible. With no
                // value, a method taking PointerEventData is the fallback.
                MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name == member && m.GetParameters().Length == (value == null ? 0 : 1))
                    .FirstOrDefault(m => value == null || Convertible(m.GetParameters()[0].ParameterType))
                    ?? (value == null ? type.GetMethod(member, new[] { typeof(UnityEngine.EventSystems.PointerEventData) }) : null);
                if (method != null)
                {
                    // A pointer handler (OnPointerDown/OnPointerUp) gets the pointer's data, as a touch held on the object.
                    object pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerPress = go };
                    // A one-parameter method reached without a value is the PointerEventData
                    // fallback, so it gets the pointer built above.
                    method.Invoke(target, method.GetParameters().Length == 0 ? new object[0] : new[] { value == null ? pointer : Convert(value, method.GetParameters()[0].ParameterType) });
                    return;
                }
                // Fields and writable properties are only set when a value is given and their type
                // is convertible.
                FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
                if (field != null && value != null && Convertible(field.FieldType)) { field.SetValue(target, Convert(value, field.FieldType)); return; }
                PropertyInfo prop = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.CanWrite && value != null && Convertible(prop.PropertyType)) { prop.SetValue(target, Convert(value, prop.PropertyType)); return; }
            }
            // Reached when no target offers a matching method, field or property.
            throw new ArgumentException(go.name + " has no " + member);
        }

        static bool Convertible(Type t) { return t == typeof(string) || t == typeof(bool) || t == typeof(int) || t == typeof(float) || t.IsEnum; }
        static object Convert(string value, Type t)
        {
            if (t == typeof(string)) return value;
            // Enum names match ignoring case, so "third" finds a member named THIRD.
            if (t.IsEnum) return Enum.Parse(t, value, true);
            // This covers bool, int and float, for example "true", "3" or "0.5". "1.5" for an int
            // throws, and Main prints that.
            return System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prints the object's state, then the text of every Text below it, inactive ones included
        /// and marked "(hidden)".
        /// </summary>
        static void Show(GameObject go)
        {
            Console.WriteLine(PathOf(go.transform) + ": " + (go.activeInHierarchy ? "active" : "inactive"));
            foreach (Text text in go.GetComponentsInChildren<Text>(true))
                Console.WriteLine("  " + PathOf(text.transform) + (text.gameObject.activeInHierarchy ? "" : " (hidden)") + ": " + text.text);
            // UIToolkit texts (the mission HUD, the combo score) belong to the toolkit object that draws them.
            foreach (UIToolkit kit in go.GetComponentsInChildren<UIToolkit>(true))
                foreach (UITextInstance text in kit.Elements.OfType<UITextInstance>())
                    Console.WriteLine("  " + PathOf(kit.transform) + (text.hidden ? " (hidden)" : "") + ": " + text.text);
        }

        /// <summary>
        /// Lists only the active scene's root objects, with those not active themselves marked
        /// "(inactive)".
        /// </summary>
        static void ShowScene()
        {
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                Console.WriteLine("  " + root.name + (root.activeSelf ? "" : " (inactive)"));
        }
    }
}
