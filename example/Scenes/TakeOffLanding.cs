// The take-off and landing mini-games (J23, J24): TakeOffCarrier1/TakeOffAirport1 and
// LandingCarrier1/LandingAirport1, as TakeOffManager, TakeOffController, LandingManager,
// SplineSelector, SplinePathFollower and WaypointFreeFlight look them up.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void RegisterTakeOffLanding()
        {
            // Arguments are runway length, acceleration and top speed: the carrier has 6000, 1200
            // and 3600, and the airport has 12000, 900 and 4500.
            EngineHost.RegisterScene("TakeOffCarrier1", () => TakeOffScene(6000f, 1200f, 3600f));
            EngineHost.RegisterScene("TakeOffAirport1", () => TakeOffScene(12000f, 900f, 4500f));
            // The NewContentController prefab is registered here as well, alongside the take-off
            // and landing scenes.
            EngineHost.RegisterPrefab("NewContentController", NewContentPrefab);
            // The argument is the deck height of the splines' runway end: 30 on the carrier and 10
            // at the airport.
            EngineHost.RegisterScene("LandingCarrier1", () => LandingScene(30f));
            EngineHost.RegisterScene("LandingAirport1", () => LandingScene(10f));
            EngineHost.RegisterScene("PassThrough", PassThroughScene);
        }

        /// <summary>
        /// A run of <paramref name="runway"/> units to RunwayEnd: hold AccelerateButton (its pointer
        /// down and up) to gain speed; the plane climbs with speed and must be high enough near the end.
        /// </summary>
        static void TakeOffScene(float runway, float acceleration, float maxSpeed)
        {
            MainCamera();
            var music = new GameObject("MusicController");
            music.AddComponent<AudioSource>();
            var events = new GameObject("EventSystem");
            // This EventSystem object is also handed to GameController through PausableGame.
            events.AddComponent<UnityEngine.EventSystems.EventSystem>();
            Transform windows;
            PausableGame(music, events, out windows);
            TakeOffManager manager = new GameObject("TakeOffManager").AddComponent<TakeOffManager>();

            Transform end = new GameObject("RunwayEnd").transform;
            // RunwayEnd lies straight ahead along +z, at the runway's length from the origin.
            end.position = new Vector3(0f, 0f, runway);
            var plane = new GameObject("TakeOffAirplane");
            DistanceNorm distance = plane.AddComponent<DistanceNorm>();
            // DistanceNorm measures from the plane (target1) to RunwayEnd (target2).
            distance.target1 = plane.transform;
            distance.target2 = end;
            plane.AddComponent<DummyAirplane>().pitchParts = new[] { new GameObject("Elevator").transform };
            // The Elevator is created unparented and moved under the plane afterward, keeping its
            // local zero position.
            plane.GetComponent<DummyAirplane>().pitchParts[0].SetParent(plane.transform, false);
            TakeOffController run = plane.AddComponent<TakeOffController>();
            run.targetTransf = plane.transform;
            run.acceleration = acceleration;
            run.maxSpeed = maxSpeed;
            // The run's end values are a height of 100 and a nose rotation of -12 degrees on x.
            run.endHeight = 100f;
            run.endRot = new Vector3(-12f, 0f, 0f);

            Transform canvas = Canvas("Canvas");
            Text state = Label("SpeedText", canvas, "0%");
            // The label shows t as a rounded percentage, so t = 0.456 displays 46%.
            run.onNormState.AddListener(t => state.text = Mathf.RoundToInt(t * 100f) + "%");
            GameObject accel = Ui("AccelerateButton", canvas).gameObject;
            UIStateBtn hold = accel.AddComponent<UIStateBtn>();
            hold.targetImage = accel.AddComponent<Image>();
            hold.onDown.AddListener(() => run.SetAcceleration(true));
            // Acceleration is on only while the button is held down: onDown switches it on and
            // onUp switches it off.
            hold.onUp.AddListener(() => run.SetAcceleration(false));
            GameObject failed = Ui("FailedWindow", canvas).gameObject;
            Label("Title", failed.transform, "Take-off failed: not enough height");
            // Retry hides the failure window first, then calls manager.Reset, which fires onReset
            // and so run.Reset.
            Press("RetryButton", failed.transform, "Retry", () => { failed.SetActive(false); manager.Reset(); });
            failed.SetActive(false);

            // This chain drives the run: onIntro calls FinishedIntro, onFinishedIntro calls
            // run.Begin, and run.onEnd calls manager.Finish.
            manager.onIntro.AddListener(manager.FinishedIntro);
            manager.onFinishedIntro.AddListener(run.Begin);
            manager.onReset.AddListener(run.Reset);
            run.onFailed.AddListener(() => failed.SetActive(true));
            run.onEnd.AddListener(manager.Finish);
        }

        /// <summary>
        /// The landing: the flight rig of the mission scene with the player's airplane, and the
        /// trail. Splines run from the runway (t = 0, at height <paramref name="deck"/>) out to the
        /// entry: easy straight, medium and hard curving; rings (Waypoints/Ring) are laid along the
        /// chosen one; LandingArea follows the trail and reports the plane leaving it; the sea
        /// (tag water) wrecks a plane that dives into it.
        /// </summary>
        static void LandingScene(float deck)
        {
            // The mission scene's rig: player's airplane, cameras, HUD, controls, GameController with
            // its pause and end windows; with a LandingManager present GameController starts the landing.
            MissionScene();
            // The autopilot sets the plane's local position from world points: its parent sits at the origin.
            GameObject.Find("PlayerStart").transform.position = Vector3.zero;
            // The airplane starts 500 units above PlayerStart, which was just placed at the
            // origin.
            GameObject.Find("PlayerAirplane").transform.position = Vector3.up * 500f;
            GameObject missionArea = GameObject.Find("MissionArea");
            // GameObject.Find returns null when nothing active has that name, so the deactivation
            // is skipped in that case.
            if (missionArea != null) missionArea.SetActive(false);
            new GameObject("Fade").AddComponent<FadeInOut>().blackTexture = new Texture2D(1, 1);
            LandingManager manager = new GameObject("LandingManager").AddComponent<LandingManager>();
            manager.getChildTransfs = true;
            manager.invertOrder = true;
            // These LandingManager settings read child transforms in inverted order, keep 4
            // waypoints active and reduce speed over distance.
            manager.activeWpts = 4;
            manager.reduceSpeedOverDistance = true;

            SplineSelector splines = new GameObject("Splines").AddComponent<SplineSelector>();
            splines.groups = new[]
            {
                SplineGroup(splines, "easy", new Vector3(0f, deck, 0f), new Vector3(0f, deck + 90f, -500f), new Vector3(0f, deck + 180f, -1000f), new Vector3(0f, deck + 270f, -1500f)),
                SplineGroup(splines, "medium", new Vector3(0f, deck, 0f), new Vector3(0f, deck + 60f, -600f), new Vector3(300f, deck + 180f, -1000f), new Vector3(400f, deck + 270f, -1600f)),
                SplineGroup(splines, "hard", new Vector3(0f, deck, 0f), new Vector3(0f, deck + 60f, -500f), new Vector3(-500f, deck + 200f, -700f), new Vector3(-700f, deck + 300f, -1500f)),
            };
            manager.splineSelector = splines;

            Transform rings = new GameObject("Waypoints").transform;
            manager.parentWaypointTransf = rings;
            InstantiatePrefabAlongSplineRuntime placer = rings.gameObject.AddComponent<InstantiatePrefabAlongSplineRuntime>();
            placer.parent = rings;
            // Eight rings are placed, counted along the spline in the inverted direction.
            placer.totalInstance = 8;
            placer.invertedSplineDir = true;
            placer.prefab = EngineHost.Asset(() =>
            {
                var ring = new GameObject("Ring");
                ring.AddComponent<BoxCollider>().isTrigger = true;
                // Each ring is a 60 by 60 trigger that is 12 units deep and carries
                // WaypointFreeFlight.
                ring.GetComponent<BoxCollider>().size = new Vector3(60f, 60f, 12f);
                ring.AddComponent<WaypointFreeFlight>();
                return ring;
            });
            manager.instantiator = placer;

            var area = new GameObject("LandingArea");
            // LandingArea starts 5000 units below the origin.
            area.transform.position = Vector3.down * 5000f;
            BoxCollider box = area.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(300f, 300f, 1000f);
            OnTriggerEvent leave = area.AddComponent<OnTriggerEvent>();
            leave.filterByTag = true;
            // Only objects tagged Player count, and leaving the box calls AirplaneLeftArea.
            leave.filterTag = "Player";
            leave.onExit.AddListener(manager.AirplaneLeftArea);
            manager.triggerTransf = area.transform;

            var sea = new GameObject("Sea") { tag = "water" };
            sea.transform.position = Vector3.down * 50f;
            // This box is a solid collider, not a trigger: centred at y -50 and 100 tall, it spans
            // y -100 to 0, so its top sits 30 below the carrier deck and 10 below the airport
            // deck.
            sea.AddComponent<BoxCollider>().size = new Vector3(20000f, 100f, 20000f);

            manager.pathFollower = new GameObject("AutoPilot").AddComponent<SplinePathFollower>();
            manager.pathFollower.lookForward = true;

            Transform canvas = Canvas("LandingCanvas");
            GameObject gauge = Ui("DistanceGauge", canvas).gameObject;
            Text left = Label("DistanceText", gauge.transform, "100%");
            manager.distanceGauge = gauge.AddComponent<DistanceNorm>();
            // The same rounding applies here: a normalized distance of 0.25 displays 25%.
            manager.distanceGauge.onNormDistance.AddListener(t => left.text = Mathf.RoundToInt(t * 100f) + "%");
            // The gauge starts hidden.
            gauge.SetActive(false);
            Press("AutoPilotButton", canvas, "Autopilot", manager.EngageAutoPilot);

            GameObject penalty = Ui("PenaltyWindow", canvas).gameObject;
            PenaltyWindow penaltyWindow = penalty.AddComponent<PenaltyWindow>();
            penaltyWindow.currentScoreTxt = Label("Score", penalty.transform, "");
            penaltyWindow.penaltyTxt = Label("Penalty", penalty.transform, "");
            penaltyWindow.hideOnStart = true;
            penaltyWindow.showAnimTime = 2f;
            // When the penalty window hides, it also deactivates its own object.
            penaltyWindow.onHide.AddListener(() => penalty.SetActive(false));
            manager.penaltyWindow = penaltyWindow;

            GameObject score = Ui("LandingScoreWindow", canvas).gameObject;
            ScoreWindow scoreWindow = score.AddComponent<ScoreWindow>();
            scoreWindow.titleTxt = Label("Title", score.transform, "");
            scoreWindow.labelTxt = Label("Label", score.transform, "");
            scoreWindow.valueTxt = Label("Value", score.transform, "");
            // Continue has an empty listener; the score window keeps the button as closeBtn.
            scoreWindow.closeBtn = Press("LandingOkButton", score.transform, "Continue", () => { });
            score.SetActive(false);
            manager.scoreWindow = scoreWindow;

            // The intro (a camera fly-by) lasts a second and ends by calling FinishedIntro.
            manager.onIntro.AddListener(() => manager.Invoke("FinishedIntro", 1f));
            // The hook catches the wire: the plane stops on the deck.
            manager.onCleared.AddListener(() => MoverController.Instance.enabled = false);
        }

        static SplineSelector.SplineGroup SplineGroup(SplineSelector selector, string key, params Vector3[] points)
        {
            // Each group holds exactly one spline, named after its key and parented under the
            // selector.
            BezierSpline spline = new GameObject("Spline_" + key).AddComponent<BezierSpline>();
            spline.transform.SetParent(selector.transform, false);
            spline.points = points;
            // The key given here becomes the group's keyName.
            return new SplineSelector.SplineGroup { keyName = key, splines = new[] { spline } };
        }

        /// <summary>The transition to a landing on its own: a landing practice worth 30000 with the chosen airplane.</summary>
        static void PassThroughScene()
        {
            MainCamera();
            AirplaneList(new GameObject("PlaneManager").AddComponent<PlaneManager>(), false);
            PassThrough pass = new GameObject("PassThrough").AddComponent<PassThrough>();
            pass.customName = "Landing practice";
            // The pass-through is named "Landing practice" and set to MEDIUM difficulty.
            pass.difficult = Difficult.MEDIUM;
        }

        /// <summary>GameController with its pause windows on WindowsCanvas: calibration, menu, options, confirm.</summary>
        static GameController PausableGame(GameObject music, GameObject eventSystem, out Transform windows)
        {
            GameController game = new GameObject("GameController").AddComponent<GameController>();
            // The MusicController is added to the music object the caller passes in, which must
            // already have its AudioSource.
            game.music = music.AddComponent<MusicController>();
            game.eventSystem = eventSystem;
            game.spcmWindPref = EngineHost.Asset(AdWindow);
            // The placement names give unit ids such as "android-test-options-banner" and
            // "ios-test-retry-banner".
            game.optionsBannerInfo = Ad(AD.AdInfo.AdType.Banner, "options-banner");
            game.retryBannerInfo = Ad(AD.AdInfo.AdType.Banner, "retry-banner");
            game.endInterstitialInfo = Ad(AD.AdInfo.AdType.Interstitial, "end-interstitial");
            windows = Canvas("WindowsCanvas");
            game.adjustAccel = Window<AdjustAccelerometer>("AdjustAccelerometer", windows);
            // Every window button here gets an empty listener; the windows get only the
            // references.
            game.adjustAccel.calibrateBtn = Press("CalibrateButton", game.adjustAccel.transform, "Calibrate", () => { });
            game.inGameMenu = Window<InGameMenu>("InGameMenu", windows);
            game.inGameMenu.resumeBtn = Press("ResumeButton", game.inGameMenu.transform, "Resume", () => { });
            game.inGameMenu.optionsBtn = Press("OptionsButton", game.inGameMenu.transform, "Options", () => { });
            game.inGameMenu.quitBtn = Press("QuitButton", game.inGameMenu.transform, "Quit", () => { });
            InGameOptions options = game.inOptions = Window<InGameOptions>("InGameOptions", windows);
            options.accelerometerBtn = Press("AccelerometerButton", options.transform, "Tilt", () => { });
            options.touchPadBtn = Press("TouchPadButton", options.transform, "Touch pad", () => { });
            options.gamePadBtn = Press("GamePadButton", options.transform, "Gamepad", () => { });
            options.calibrateBtn = Press("OptionsCalibrateButton", options.transform, "Calibrate", () => { });
            options.backBtn = Press("BackButton", options.transform, "Back", () => { });
            options.controlTxt = Label("Control", options.transform, "");
            // The options window shares the same AdjustAccelerometer instance as GameController.
            options.adjustAccel = game.adjustAccel;
            game.confirmDial = Window<ConfirmDialog>("ConfirmDialog", windows);
            game.confirmDial.msgTxt = Label("Message", game.confirmDial.transform, "");
            game.confirmDial.yesBtn = Press("YesButton", game.confirmDial.transform, "Yes", () => { });
            game.confirmDial.noBtn = Press("NoButton", game.confirmDial.transform, "No", () => { });
            return game;
        }
    }
}
