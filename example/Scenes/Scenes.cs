// The host's scenes and prefabs: what the engine would load from scene and prefab files, built with
// just the objects, components and inspector values that the game's scripts look up.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The scene the host loads first.</summary>
        public const string First = "TitleScreen";

        public static void RegisterAll()
        {
            EngineHost.RegisterScene("TitleScreen", TitleScene);
            EngineHost.RegisterScene("MissionScreen", MissionScreenScene);
            EngineHost.RegisterScene("TestFileWrite", TestFileWriteScene);
            EngineHost.RegisterScene("LoadingScreen", MissionScene);
            EngineHost.RegisterPrefab("LoadingCanvas", LoadingCanvas);
            RegisterMenus();
            EngineHost.RegisterPrefab("IAPStore", IAPStorePrefab);
            RegisterTakeOffLanding();
        }

        /// <summary>J5: an encrypted file written at Start from the text in testMsg; the writer waits inactive until the text is typed.</summary>
        static void TestFileWriteScene()
        {
            var writer = new GameObject("FileWriter");
            writer.AddComponent<TestFileWrite>();
            writer.SetActive(false);
        }

        // Building blocks of the scenes: the objects a scene file holds.

        static GameObject Ui(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        static Transform Canvas(string name)
        {
            GameObject go = Ui(name, null);
            go.AddComponent<Canvas>();
            return go.transform;
        }

        static Text Label(string name, Transform parent, string text)
        {
            Text label = Ui(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Image Picture(string name, Transform parent)
        {
            return Ui(name, parent).AddComponent<Image>();
        }

        /// <summary>A button whose inspector onClick calls the given method.</summary>
        static Button Press(string name, Transform parent, string text, UnityAction onClick)
        {
            Button button = Btn(name, parent, text);
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>A button whose listeners its component adds.</summary>
        static Button Btn(string name, Transform parent, string text)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            if (text != null) Label("Text", go.transform, text);
            return go.AddComponent<Button>();
        }

        static Camera MainCamera()
        {
            var go = new GameObject("Main Camera") { tag = "MainCamera" };
            FadeInOut fade = go.AddComponent<FadeInOut>();
            fade.blackTexture = new Texture2D(1, 1);
            return go.AddComponent<Camera>();
        }

        static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }
    }
}
