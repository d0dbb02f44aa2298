// The start of the game (J1-J4): the title scene with its settings and the LoadingCanvas prefab
// of the loading screen (the mission screen it leads to is in MissionScreen.cs).
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void TitleScene()
        {
            MainCamera();
            var nav = new GameObject("SceneNavigation").AddComponent<SceneNavigation>();
            // Play calls GoToScene(0), which picks sceneNames[0], "MissionScreen"; the load runs
            // asynchronously.
            nav.sceneNames = new[] { "MissionScreen" };
            nav.runAsync = true;
            new GameObject("DetectQuality").AddComponent<DetectQuality>();

            var musicObject = new GameObject("MusicController");
            musicObject.AddComponent<AudioSource>();
            MusicController music = musicObject.AddComponent<MusicController>();
            MusicContainer pack = new GameObject("MusicPack").AddComponent<MusicContainer>();
            // At 44100 Hz mono, Track1 has 90 × 44100 = 3969000 samples, and Track2 has 5292000.
            pack.inGameMusics = new[] { Clip("Track1", 90f), Clip("Track2", 120f) };
            MusicPackSelector selector = new GameObject("MusicPackSelector").AddComponent<MusicPackSelector>();
            selector.specialMisisons = pack;
            selector.music = music;

            Transform canvas = Canvas("Canvas");
            GameObject panel = Ui("TitlePanel", canvas).gameObject;
            // The panel starts hidden; it is handed to TitleScreen further down.
            panel.SetActive(false);
            Label("Title", panel.transform, "Air Combat");
            Press("PlayButton", panel.transform, "Play", () => nav.GoToScene(0));
            GameObject toggleObject = Ui("LandingToggle", panel.transform).gameObject;
            Label("Label", toggleObject.transform, "Take-off and landing");
            Toggle toggle = toggleObject.AddComponent<Toggle>();
            TakeOffLandingSelector landing = toggleObject.AddComponent<TakeOffLandingSelector>();
            landing.tglBtn = toggle;
            // Each change of the toggle passes its new bool to SetManualTakeOffLanding; the
            // selector also holds the toggle through tglBtn.
            toggle.onValueChanged.AddListener(landing.SetManualTakeOffLanding);

            new GameObject("TitleScreen").AddComponent<TitleScreen>().panel = panel;
            // TitleServices builds its own ServicesCanvas next to this one.
            TitleServices();
        }

        /// <summary>Resources "LoadingCanvas": the loading screen shown over scene loads.</summary>
        static GameObject LoadingCanvas()
        {
            Transform root = Canvas("LoadingCanvas");
            LoadingScreen screen = root.gameObject.AddComponent<LoadingScreen>();
            screen.panelImg = Picture("Panel", root);
            screen.loadingIconImg = Picture("LoadingIcon", root);
            screen.loadingTxt = Label("LoadingText", root, "Loading...");
            ShowHideUIElement showHide = root.gameObject.AddComponent<ShowHideUIElement>();
            // The three graphics are both LoadingScreen's fields and showHide's graphics list, so
            // they fade as a group.
            showHide.graphics = new Graphic[] { screen.panelImg, screen.loadingIconImg, screen.loadingTxt };
            showHide.startColor = Color.white;
            // The fade runs from opaque white to white with alpha 0.
            showHide.endColor = new Color(1f, 1f, 1f, 0f);
            screen.showHideUI = showHide;
            return root.gameObject;
        }
    }
}
