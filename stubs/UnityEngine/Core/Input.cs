// Stand-in for Unity's Input (engine API): keys, buttons, axes, touches and acceleration are set by
// the host (EngineHost) as a player's touches and keys; not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Simulated input that the host feeds: key changes, axis values and touches are queued,
    /// BeginFrame applies at most one press or release per key and one touch per finger and leaves
    /// later ones queued, a touch with finger 0 also moves mousePosition, and EndFrame clears the
    /// down and up sets.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly List<KeyValuePair<string, bool>> queued = new List<KeyValuePair<string, bool>>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> queuedTouches = new List<Touch>();
        static Touch[] current = new Touch[0];

        public static Vector3 acceleration { get; internal set; } = new Vector3(0f, 0f, -1f);
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }

        static string Name(KeyCode key) { return key.ToString().ToLowerInvariant(); }
        /// <summary>
        /// Key names are enum names in lower case, such as "leftshift", and an unknown name gives
        /// false, unlike Unity, which uses names such as "left shift" and throws for an unknown
        /// one.
        /// </summary>
        public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(Name(key)); }
        public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(Name(key)); }
        public static bool GetKeyUp(string name) { return up.Contains(name.ToLowerInvariant()); }
        /// <summary>
        /// A button name is looked up here as a key name, not as an Input Manager virtual button as
        /// in Unity.
        /// </summary>
        public static bool GetButtonDown(string name) { return GetKeyDown(name); }
        public static bool GetButtonUp(string name) { return GetKeyUp(name); }
        public static bool GetMouseButton(int button) { return GetKey("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse" + button); }
        /// <summary>
        /// An axis that was never set gives 0 in this stub, unlike Unity, which throws for an axis
        /// not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

        internal static void Queue(string name, bool press) { queued.Add(new KeyValuePair<string, bool>(name.ToLowerInvariant(), press)); }
        internal static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void QueueTouch(Touch t) { queuedTouches.Add(t); }

        internal static void BeginFrame()
        {
            // One change of each key per frame, so a press and its release fall on two frames.
            var seen = new HashSet<string>();
            foreach (var q in queued.ToList())
            {
                if (!seen.Add(q.Key)) continue;
                queued.Remove(q);
                if (q.Value && held.Add(q.Key)) down.Add(q.Key);
                if (!q.Value && held.Remove(q.Key)) up.Add(q.Key);
            }
            var frameTouches = new List<Touch>();
            foreach (Touch t in queuedTouches.ToList())
            {
                if (frameTouches.Any(f => f.fingerId == t.fingerId)) continue;
                queuedTouches.Remove(t);
                frameTouches.Add(t);
                if (t.fingerId == 0) mousePosition = t.position;
            }
            current = frameTouches.ToArray();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); queued.Clear(); axes.Clear(); queuedTouches.Clear();
            current = new Touch[0];
            acceleration = new Vector3(0f, 0f, -1f);
        }
    }
}
