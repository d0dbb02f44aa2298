// The one host API of the engine stand-in that Unity itself does not have: the host (example/, tests)
// registers scene builders and prefabs, drives frames and feeds input. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<string> userLayers = new List<string>();
        static string projectRoot;

        /// <summary>Seconds of one frame that Step advances.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>The last log lines (Debug.Log and friends), newest last.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested { get; private set; }

        /// <summary>The folder that holds Assets/Resources: $GAME_PROJECT_ROOT, else the first parent of the program's folder that has one.</summary>
        public static string ProjectRoot
        {
            get
            {
                if (projectRoot != null) return projectRoot;
                projectRoot = Environment.GetEnvironmentVariable("GAME_PROJECT_ROOT");
                for (string d = AppDomain.CurrentDomain.BaseDirectory; projectRoot == null && d != null; d = Path.GetDirectoryName(d))
                    if (Directory.Exists(Path.Combine(d, "Assets", "Resources"))) projectRoot = d;
                return projectRoot = projectRoot ?? Environment.CurrentDirectory;
            }
            set { projectRoot = value; }
        }

        public static void RegisterScene(string name, Action builder)
        {
            SceneManager.scenes.RemoveAll(s => s.Key == name);
            SceneManager.scenes.Add(new KeyValuePair<string, Action>(name, builder));
        }

        /// <summary>A prefab that Resources.Load(path) gives; built once, on first load, outside the scene.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> builder) { Resources.registered[path] = builder; }

        /// <summary>Builds a prefab (an asset outside the scene, as a builder's inspector reference to a prefab).</summary>
        public static T Asset<T>(Func<T> builder) { return Engine.BuildAsset(builder); }

        /// <summary>Loads a scene at once, as the engine does at start.</summary>
        public static void LoadScene(string name) { SceneManager.Load(name); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Engine.Frame(FrameTime);
        }

        public static void RunFor(float seconds) { Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime))); }

        /// <summary>A key or a named button: down on the next frame, up on the one after.</summary>
        public static void Press(string keyOrButton) { Hold(keyOrButton, true); Hold(keyOrButton, false); }
        public static void Hold(string keyOrButton, bool held)
        {
            KeyCode code;
            string name = Enum.TryParse(keyOrButton, true, out code) ? code.ToString() : keyOrButton;
            Input.Queue(name, held);
        }
        public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }
        public static void SetAcceleration(Vector3 value) { Input.acceleration = value; }

        /// <summary>A tap at screen pixels (origin bottom-left): touch and mouse button 0, began then ended.</summary>
        public static void Tap(float x, float y)
        {
            var at = new Vector2(x, y);
            Input.QueueTouch(new Touch { fingerId = 0, position = at, phase = TouchPhase.Began, tapCount = 1 });
            Input.QueueTouch(new Touch { fingerId = 0, position = at, phase = TouchPhase.Ended, tapCount = 1 });
            Press("Mouse0");
        }

        /// <summary>The application quits: OnApplicationQuit is sent and PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Engine.SendAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>Focus or pause changes of the application, sent to every script as the engine does.</summary>
        public static void Pause(bool paused)
        {
            Engine.SendAll("OnApplicationPause", paused);
            Engine.SendAll("OnApplicationFocus", !paused);
        }

        /// <summary>Empties the world: every object, timer, input and the clock; saved PlayerPrefs are read again.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            Engine.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Input.Reset();
            Time.Reset();
            SceneManager.Reset();
            Resources.Forget();
            PlayerPrefs.Reload();
            QualitySettings.SetQualityLevel(2);
            Physics.ResetLayerCollisions();
            if (persistentDataPath != null) Application.persistentDataPath = persistentDataPath;
            Log.Clear();
            QuitRequested = false;
        }

        internal static void Logged(LogType type, string text)
        {
            lock (Log)
            {
                Log.Add(type == LogType.Log ? text : type + ": " + text);
                if (Log.Count > 1000) Log.RemoveAt(0);
            }
        }
    }
}
