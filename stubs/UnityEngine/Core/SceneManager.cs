// Stand-in for Unity's SceneManager and Resources (engine API): a scene is a builder the host registers
// by name; TextAssets are read from Assets/Resources/. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are builder actions registered by name. LoadScene and LoadSceneAsync only queue a
    /// load with an AsyncOperation at progress 0.9, and ProcessLoads later unloads the scene, runs
    /// the builder and completes the operation. Resources.Load builds registered assets or reads
    /// text files by trying each listed extension, and caches what it finds until the object is
    /// destroyed or Forget is called.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
        public GameObject[] GetRootGameObjects()
        {
            return Engine.SceneObjects().Where(g => g.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        static Scene active;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Queue(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(sceneName); }

        static AsyncOperation Queue(string sceneName)
        {
            if (sceneName == null || !scenes.Any(s => s.Key == sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { progress = 0.9f };
            loads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        /// <summary>At the end of a frame: the first queued load whose activation is allowed replaces the scene.</summary>
        internal static void ProcessLoads()
        {
            KeyValuePair<string, AsyncOperation> next = loads.FirstOrDefault(l => l.Value.allowSceneActivation);
            if (next.Key == null) return;
            loads.Remove(next);
            Load(next.Key);
            next.Value.Complete();
        }

        internal static void Load(string sceneName)
        {
            int index = scenes.FindIndex(s => s.Key == sceneName);
            Engine.UnloadScene();
            active = new Scene { name = sceneName };
            Engine.Build(scenes[index].Value);
        }

        internal static void Reset() { loads.Clear(); active = default(Scene); }
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            if (!loaded.TryGetValue(path, out found) || !found)
            {
                Func<Object> build;
                if (registered.TryGetValue(path, out build)) found = Engine.BuildAsset(build);
                else found = ReadText(path);
                if (found) loaded[path] = found;
            }
            if (!found) return null;
            if (systemTypeInstance.IsInstanceOfType(found)) return found;
            return found is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
        }

        static TextAsset ReadText(string path)
        {
            string folder = Path.Combine(EngineHost.ProjectRoot, "Assets", "Resources");
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(folder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        internal static void Forget() { loaded.Clear(); }
    }
}
