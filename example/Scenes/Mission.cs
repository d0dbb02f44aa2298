// The mission scene (J13-J17, J21, J22), registered as "LoadingScreen": the scene Hangar and
// TakeOffManager load to fly the chosen mission (Player.NextMissionID) with the chosen airplane
// (Player.AirplaneID). It holds the managers, pools, cameras, HUD and controls the game's code looks
// up, the mission's enemies, and (marked below) the end and pause windows. Also the enemy prefabs
// of each AI kind, the player's weapons and the flight parts of an airplane prefab.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void MissionScene()
        {
            // The chosen airplane, put in place under PlayerStart as the scene file holds it.
            PlaneManager planes = new GameObject("PlaneManager").AddComponent<PlaneManager>();
            // The default flying = true gives every airplane prefab here its flight parts.
            AirplaneList(planes);
            // PlayerStart sits 500 m up. It becomes the airplane parent before planes.Airplane is
            // read on the next line.
            planes.airplaneParent = Obj("PlayerStart", null, new Vector3(0f, 500f, 0f)).transform;
            Airplane plane = planes.Airplane;
            // The renamed airplane answers to "PlayerAirplane" for Program.Find. With no airplane,
            // the scene is still built.
            if (plane != null) plane.name = "PlayerAirplane";

            var uiManager = new GameObject("UIManager").AddComponent<UIManager>();
            // The gameplay, text and end-of-mission toolkits hang under UIManager with the UI
            // camera.
            uiManager.uiGameplay = Kit("UIGameplay", uiManager.transform);
            uiManager.uiText = Kit("UIText", uiManager.transform);
            uiManager.uiHangarEnd = Kit("UIHangarEnd", uiManager.transform);
            uiManager.uiCamera = Cam("UICamera", uiManager.transform);

            // Cameras: the chase rig with its views, the radar and the minimap.
            var rig = new GameObject("CameraRig");
            FollowAirplane follow = rig.AddComponent<FollowAirplane>();
            follow.tiltObj = Obj("Tilt", rig.transform, Vector3.zero).transform;
            follow.cam1 = Cam("MainCamera", follow.tiltObj);
            // The MainCamera tag makes the chase view the one Camera.main returns.
            follow.cam1.gameObject.tag = "MainCamera";
            follow.cam2 = Cam("BackCamera", follow.tiltObj);
            follow.cockpitCam = Cam("CockpitCamera", follow.tiltObj);
            follow.arrowCam = Cam("ArrowCamera", follow.tiltObj);
            follow.skyCamTransf = Cam("SkyCamera", rig.transform).transform;
            Cam("RadarCamera", null).gameObject.AddComponent<RadarCamera>();
            Camera minimap = Cam("MinimapCamera", null);
            // The minimap camera looks at the map from 3000 m up.
            minimap.transform.position = new Vector3(0f, 3000f, 0f);
            minimap.gameObject.AddComponent<MinimapCamera>();
            new GameObject("Radar").AddComponent<Radar>();
            new GameObject("Directional light").AddComponent<Light>().type = LightType.Directional;
            MovementEffect lines = new GameObject("MovementEffect").AddComponent<MovementEffect>();
            lines.animName = "speedLines";
            // Both speed-line objects hold a clip under the name in lines.animName.
            lines.inner = Animated("Inner", lines.transform, lines.animName);
            lines.outer = Animated("Outer", lines.transform, lines.animName);

            new GameObject("EnemyManager").AddComponent<EnemyManager>();
            WaypointHolder paths = new GameObject("WaypointHolder").AddComponent<WaypointHolder>();
            // The bomber path crosses at 400 m, from x -1200 to 1200 at z 1500. The helicopter
            // path spans x -300 to 300 at 150 m. These key names are what Follower gives each
            // PathFollower.
            Path(paths.transform, "BomberPath", new Vector3(-1200f, 400f, 1500f), new Vector3(0f, 400f, 1500f), new Vector3(1200f, 400f, 1500f));
            Path(paths.transform, "HeliPath", new Vector3(-300f, 150f, 1500f), new Vector3(300f, 150f, 1500f));
            // The terrain box is 100 m tall with its center at y -50, so its top is at y 0, the
            // ground every placed unit and carrier part stands on.
            GameObject terrain = Obj("Terrain", null, new Vector3(0f, -50f, 0f));
            terrain.tag = "Terrain";
            terrain.AddComponent<BoxCollider>().size = new Vector3(20000f, 100f, 20000f);

            // Pools and in-mission services.
            AmmoPool ammo = Service<AmmoPool>("AmmoPool");
            // Player bullets fly at 1000 and deal 25 damage; enemy bullets fly at 250 and deal 5.
            // Each pool holds 30 and 20 of them.
            ammo.playerBulletPref = EngineHost.Asset(() => Bullet("PlayerBullet", 1000f, 25f));
            ammo.enemyBulletPref = EngineHost.Asset(() => Bullet("EnemyBullet", 250f, 5f));
            ammo.playerBullets = 30;
            ammo.enemyBullets = 20;
            ammo.hitSound = Clip("MetalHit", 0.3f);
            MissilePool missiles = Service<MissilePool>("MissilePool");
            // One prefab per player missile type, with damage 100 for the simple missile, 60 for
            // multi and rocket, and 300 for the AGM.
            missiles.simpleMissilePref = EngineHost.Asset(() => PlayerMissile<MissileController>("Missile", MissilePool.Type.SIMPLE, 100));
            missiles.multiPref = EngineHost.Asset(() => PlayerMissile<MultiMissileController>("MultiMissile", MissilePool.Type.MULTI, 60));
            missiles.rocketPref = EngineHost.Asset(() => PlayerMissile<HighPowerMissileController>("Rocket", MissilePool.Type.ROCKET, 60));
            missiles.AGM_Pref = EngineHost.Asset(() => PlayerMissile<AirToGroundController>("AGM", MissilePool.Type.AGM, 300));
            // The bomb and the enemy missile come from their own builders below. The trail is a
            // bare object with a MeshRenderer.
            missiles.bombPref = EngineHost.Asset(BombPrefab);
            missiles.enemySimplePref = EngineHost.Asset(EnemyMissile);
            missiles.trailPref = EngineHost.Asset(() => Rendered("MissileTrail", null).gameObject);
            ExplosionPool explosions = new GameObject("ExplosionPool").AddComponent<ExplosionPool>();
            explosions.simpleExp = EngineHost.Asset(() => Explosion("Explosion"));
            explosions.hugeExp = EngineHost.Asset(() => Explosion("HugeExplosion"));
            PilotMessages pilot = Service<PilotMessages>("PilotMessages");
            // Clip 0 is the incoming-missile call and clip 1 is target destroyed.
            pilot.clips = new[] { Clip("IncomingMissile", 1f), Clip("TargetDestroyed", 1f) };
            new GameObject("FlashFogAmbLight").AddComponent<FlashFogAmbLight>().speed = 2f;
            new GameObject("SpriteManager").AddComponent<CSpriteManager>();
            new GameObject("LockTarget").AddComponent<LockTarget>();
            new GameObject("EnemyCameraControl").AddComponent<EnemyCameraControl>();
            MissileDetection detection = new GameObject("MissileDetection").AddComponent<MissileDetection>();
            detection.audioSound = detection.gameObject.AddComponent<AudioSource>();
            // Missile warnings work up to 1000 m, with beep intervals between 0.1 s and 1 s.
            detection.maximumDistance = 1000f;
            detection.minimumInterval = 0.1f;
            detection.maximumInterval = 1f;
            ScoreManager score = new GameObject("ScoreManager").AddComponent<ScoreManager>();
            score.textColor = Color.yellow;
            score.comboInterval = 2f;
            score.textScale = 0.5f;
            score.animDuration = 0.3f;
            score.appearDuration = 0.3f;
            // The combo score sits 30% across the screen and grows from scale 1 to 1.2.
            score.positionPerc = new Rect(0.3f, 0f, 0f, 0f);
            score.startAnimScale = Vector3.one;
            score.targetScale = Vector3.one * 1.2f;
            new GameObject("GameInput").AddComponent<GameInput>();

            // The HUD and the on-screen controls (touch pad, weapons, boost, camera, minimap, pause).
            Transform canvas = Canvas("Canvas");
            ScreenInput input = Ui("ScreenInput", canvas).gameObject.AddComponent<ScreenInput>();
            uiManager.screenInput = input;
            input.joystick = Ui("Joystick", input.transform).gameObject;
            input.weaponsBtns = Ui("WeaponsButtons", input.transform).gameObject;
            // The singletons are looked up when the button is pressed, not now. AirplaneCombat is
            // the one FlightParts put on the airplane.
            Press("FireButton", input.weaponsBtns.transform, "Fire", () => AirplaneCombat.Instance.Shoot());
            input.weaponsSelectionBtns = Ui("WeaponSelection", input.transform).gameObject;
            // Switching weapons moves the airplane's ammo selection first, then the on-screen
            // weapon display, in the same direction.
            Press("NextWeaponButton", input.weaponsSelectionBtns.transform, ">", () => { AirplaneCombat.Instance.NextAmmo(); ScreenInput.Instance.NextWeapon(); });
            Press("PrevWeaponButton", input.weaponsSelectionBtns.transform, "<", () => { AirplaneCombat.Instance.PrevAmmo(); ScreenInput.Instance.PrevWeapon(); });
            input.weaponName = Label("WeaponName", input.weaponsBtns.transform, "");
            input.weaponAmount = Label("WeaponAmount", input.weaponsBtns.transform, "");
            input.boostBtn = Ui("BoostButton", input.transform).gameObject;
            // The camera button switches the chase rig's views.
            input.cameraBtn = Press("CameraButton", input.transform, "Cam", () => FollowAirplane.Instance.Switch()).gameObject;
            input.compass = Ui("Compass", input.transform).gameObject;
            Press("MinimapButton", input.transform, "Map", () => MinimapCamera.Instance.ToggleCamera());
            Press("PauseButton", canvas, "II", () => GameController.Instance.TogglePause());

            HUD hud = new GameObject("HUD").AddComponent<HUD>();
            hud.lifeProp = new Rect(0f, 2f, 8f, 12f);
            hud.targetDestBottomProp = new Rect(0f, 0f, 200f, 40f);
            hud.msgDuration = 2f;
            hud.missileWarningPanel = Ui("MissileWarning", canvas).gameObject;
            Label("Text", hud.missileWarningPanel.transform, "INCOMING MISSILE");
            // Each warning, life bar and counter panel starts hidden until the HUD shows it.
            hud.missileWarningPanel.SetActive(false);
            hud.targetLifeBar = Ui("TargetLifeBar", canvas).gameObject;
            hud.targetLifeBarImg = Picture("Fill", hud.targetLifeBar.transform);
            hud.targetLifeBarName = Label("Name", hud.targetLifeBar.transform, "");
            hud.targetLifeBar.SetActive(false);
            hud.remainingEnemiesObj = Ui("RemainingEnemies", canvas).gameObject;
            hud.remainingEnemiesTxt = Label("Text", hud.remainingEnemiesObj.transform, "");
            // Banners start hidden and fade from white to transparent. Their show and hide events
            // switch them on and off.
            hud.warningElmnt = Banner("WarningBanner", canvas, "WARNING");
            hud.tgtDestElmnt = Banner("TargetDestroyedBanner", canvas, "TARGET DESTROYED");
            EnemyLabel enemyLabel = new GameObject("EnemyLabel").AddComponent<EnemyLabel>();
            enemyLabel.label = Label("EnemyLabel", canvas, "");

            AvatarPlayback radio = Service<AvatarPlayback>("AvatarPlayback");
            radio.canvas = Ui("RadioPanel", canvas).gameObject;
            radio.avatarImg = Picture("Avatar", radio.canvas.transform);
            radio.text = Label("RadioText", radio.canvas.transform, "");
            radio.imgPropRct = new Rect(2f, 2f, 10f, 10f);
            radio.avtSprites = new UnityEngine.Sprite[7];
            // Each of the seven avatar sprites is a 1×1 texture.
            for (int i = 0; i < 7; i++) radio.avtSprites[i] = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

            // The mission chosen, with the briefing the radio reads out as the player enters the start zone.
            MissionManager manager = new GameObject("MissionManager").AddComponent<MissionManager>();
            manager.contentController = GameContent();
            // MissionManager gets the game content and loads the campaign only.
            manager.loadCampaignOnly = true;
            Mission chosen = ChosenMission(manager.contentController);
            if (chosen != null)
            {
                // The chosen mission is copied under MissionManager, so MissionEnemies and the
                // timed message change the copy and not the content's own mission.
                chosen = UnityEngine.Object.Instantiate(chosen.gameObject, manager.transform, false).GetComponent<Mission>();
                chosen.name = "Mission";
                MissionEnemies(chosen);
            }
            AvatarSequenceMessage briefing = new GameObject("Briefing").AddComponent<AvatarSequenceMessage>();
            // With no mission there are no briefing messages.
            int count = chosen != null ? chosen.briefingMessages.Length : 0;
            briefing.messages = new AvtMessage[count];
            for (int i = 0; i < count; i++)
            {
                string tag = chosen.briefingMessages[i].l8nTag;
                // A message without a tag gets "M_BF" plus its 1-based index, so an untagged third
                // message reads "M_BF3". Each message shows for 3 s.
                briefing.messages[i] = new AvtMessage { tag = string.IsNullOrEmpty(tag) ? "M_BF" + (i + 1) : tag, icon = AvtMessage.Icon.AWACS, duration = 3f };
            }
            // Mission 1's radio also calls the fighters in a while after the briefing.
            if (chosen != null && chosen.missionID == 1)
            {
                TimedMessage call = Obj("TimedMessage", chosen.transform, Vector3.zero).AddComponent<TimedMessage>();
                call.message = new AvtMessage { tag = "M1_MSG1", icon = AvtMessage.Icon.AWACS, duration = 3f };
                // The call comes 8 s after the timed message starts.
                call.time = 8f;
            }
            GameObject zone = Obj("StartZone", null, planes.airplaneParent.position);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            // The start zone is a 100 m trigger cube around PlayerStart. It fires once, only for
            // the object tagged Player (the airplane's "Player" child), and opens the briefing.
            zone.GetComponent<BoxCollider>().size = Vector3.one * 100f;
            OnTriggerEvent enter = zone.AddComponent<OnTriggerEvent>();
            enter.filterByTag = true;
            enter.filterTag = "Player";
            enter.disableAfterEnter = true;
            enter.onEnter.AddListener(briefing.Show);

            Carrier();

            // The EventSystem is the one EventSystem.current gives Program.Call's pointer data.
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
            var music = new GameObject("MusicController");
            music.AddComponent<AudioSource>();

            // The end and pause windows (J18-J20).
            Transform windows;
            // PausableGame builds the pause setup around the music and event system. It hands back
            // the parent for the windows built below.
            PausableGame(music, eventSystem, out windows);
            IngameRetryCoins retry = Ui("IngameRetryCoins", windows).gameObject.AddComponent<IngameRetryCoins>();
            retry.panel = Ui("Panel", retry.transform).gameObject;
            retry.coinsTxt = Label("Coins", retry.panel.transform, "");
            retry.continueCostTxt = Label("ContinueCost", retry.panel.transform, "");
            retry.skipCostTxt = Label("SkipCost", retry.panel.transform, "");
            retry.continueBtn = Press("ContinueButton", retry.panel.transform, "Continue", () => { });
            retry.giveUpBtn = Press("GiveUpButton", retry.panel.transform, "Give up", () => { });
            retry.skipBtn = Press("SkipButton", retry.panel.transform, "Skip", () => { });
            retry.retryBtn = Press("RetryButton", retry.panel.transform, "Retry", () => { });
            retry.retryStoreID = "retry_mission";
            // The retry panel is hidden until a failed mission brings it up.
            retry.panel.SetActive(false);
            EndMission end = Ui("EndMission", windows).gameObject.AddComponent<EndMission>();
            // The score window, with its title, value, details and rank badge, starts hidden under
            // EndMission.
            end.scoreWindow = Window<ScoreWindow>("ScoreWindow", end.transform);
            end.scoreWindow.titleTxt = Label("Title", end.scoreWindow.transform, "");
            end.scoreWindow.labelTxt = Label("Label", end.scoreWindow.transform, "");
            end.scoreWindow.valueTxt = Label("Value", end.scoreWindow.transform, "");
            end.scoreWindow.closeBtn = Press("CloseButton", end.scoreWindow.transform, "OK", () => { });
            end.detailsTxt = Label("Details", end.scoreWindow.transform, "");
            end.badgeImg = Picture("Badge", end.scoreWindow.transform);
            end.badgeSprites = RankBadges();
            TimeCountDown countDown = Ui("TimeCountDown", canvas).gameObject.AddComponent<TimeCountDown>();
            countDown.timeTxt = Label("Time", countDown.transform, "");
            // The mission area: leaving it raises the alerts, then aborts the mission (MissionArea). Its
            // layer (8) meets only the player's (9), as the project's layer collision matrix says.
            GameObject area = Obj("MissionArea", null, new Vector3(0f, 1000f, 0f));
            area.layer = 8;
            // Layer 8 ignores every layer, itself included, except 9. For example, layer 3 gives
            // IgnoreLayerCollision(8, 3, true), and layer 9 gives false.
            for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(8, layer, layer != 9);
            // The airplane's trigger child from FlightParts joins layer 9, the one layer that
            // meets the area.
            if (plane != null) plane.transform.Find("Player").gameObject.layer = 9;
            area.AddComponent<BoxCollider>().isTrigger = true;
            // The area's center is at y 1000 and it is 2000 m tall, so it spans y 0 to 2000 and
            // ±5000 m across in x and z.
            area.GetComponent<BoxCollider>().size = new Vector3(10000f, 2000f, 10000f);
            area.AddComponent<AudioSource>();
            MissionArea bounds = area.AddComponent<MissionArea>();
            // The alerts start 3 s after leaving the area, and an abort message follows.
            bounds.timeToAlert = 3;
            bounds.alerts = new[] { new AvtMessage { tag = "ING_OUT_OF_AREA", icon = AvtMessage.Icon.AWACS, duration = 3f } };
            bounds.missionAborted = new AvtMessage { tag = "ING_MISS_ABORTED", icon = AvtMessage.Icon.AWACS, duration = 3f };
            SetGameplayObjectsActive gameplay = new GameObject("SetGameplayObjectsActive").AddComponent<SetGameplayObjectsActive>();
            // These objects are switched on and off together as the gameplay layer: the controls,
            // the HUD and the two gameplay toolkits.
            gameplay.gameplayObjects = new[] { input.gameObject, hud.gameObject, uiManager.uiGameplay.gameObject, uiManager.uiText.gameObject };
        }

        /// <summary>A window that waits hidden until the game shows it.</summary>
        static T Window<T>(string name, Transform parent) where T : Component
        {
            // The window is hidden before T is added, so Unity holds back T's Awake and OnEnable
            // until the game activates it.
            GameObject go = Ui(name, parent).gameObject;
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>The game's own ad window (GameController's spcmWindPref, and the mission screen's): its AdPanel waits hidden.</summary>
        static GameObject AdWindow()
        {
            // The ad window has its own canvas. Its panel's title and close button go to
            // AdMessage, and the panel starts hidden.
            Transform root = Canvas("AdWindow");
            AdMessage ad = root.gameObject.AddComponent<AdMessage>();
            ad.window = Ui("AdPanel", root).gameObject;
            ad.titleTxt = Label("Title", ad.window.transform, "");
            ad.okButton = Btn("CloseButton", ad.window.transform, "Close");
            ad.window.SetActive(false);
            return root.gameObject;
        }

        // ---- Building blocks ----

        static GameObject Obj(string name, Transform parent, Vector3 localPosition)
        {
            var go = new GameObject(name);
            // The object is parented without keeping its world position. With no parent it stays
            // at the root, where its local position is its world position.
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        static Camera Cam(string name, Transform parent)
        {
            return Obj(name, parent, Vector3.zero).AddComponent<Camera>();
        }

        static UIToolkit Kit(string name, Transform parent)
        {
            return Obj(name, parent, Vector3.zero).AddComponent<UIToolkit>();
        }

        static T Service<T>(string name) where T : Component
        {
            // The AudioSource comes first, so it already exists when T's Awake runs.
            var go = new GameObject(name);
            go.AddComponent<AudioSource>();
            return go.AddComponent<T>();
        }

        static Renderer Rendered(string name, Transform parent)
        {
            return Obj(name, parent, Vector3.zero).AddComponent<MeshRenderer>();
        }

        static GameObject Animated(string name, Transform parent, string clip)
        {
            GameObject go = Obj(name, parent, Vector3.zero);
            // The clip is empty and only registered under the given name.
            go.AddComponent<Animation>().AddClip(new AnimationClip(), clip);
            return go;
        }

        static void Path(Transform holder, string key, params Vector3[] points)
        {
            Transform path = Obj(key, holder, Vector3.zero).transform;
            // Waypoints are numbered Waypoint0 onward, in the given order, as children of the path
            // object.
            for (int i = 0; i < points.Length; i++) Obj("Waypoint" + i, path, points[i]);
        }

        static ShowHideUIElement Banner(string name, Transform parent, string text)
        {
            GameObject go = Ui(name, parent).gameObject;
            ShowHideUIElement element = go.AddComponent<ShowHideUIElement>();
            element.graphics = new Graphic[] { Label("Text", go.transform, text) };
            element.startColor = Color.white;
            element.endColor = new Color(1f, 1f, 1f, 0f);
            element.onShow.AddListener(() => go.SetActive(true));
            element.onHide.AddListener(() => go.SetActive(false));
            go.SetActive(false);
            return element;
        }

        /// <summary>
        /// The Rigidbody never uses gravity, and kinematic is chosen per call. A box takes size as
        /// its size; a sphere takes size.x as its radius, so Vector3.one * 2 gives a radius of 2.
        /// </summary>
        static T Body<T>(GameObject go, Vector3 size, bool trigger, bool kinematic) where T : Collider
        {
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = kinematic;
            body.useGravity = false;
            T collider = go.AddComponent<T>();
            collider.isTrigger = trigger;
            if (collider is BoxCollider box) box.size = size;
            if (collider is SphereCollider sphere) sphere.radius = size.x;
            return collider;
        }

        static GameObject Bullet(string name, float speed, float damage)
        {
            // The bullet is tagged "tiro" and uses a kinematic trigger sphere of radius 1. It
            // travels up to 2500 m.
            var go = new GameObject(name) { tag = "tiro" };
            Body<SphereCollider>(go, Vector3.one, true, true);
            BulletController bullet = go.AddComponent<BulletController>();
            bullet.bulletSpeed = speed;
            bullet.maxDist = 2500f;
            bullet.damage = damage;
            return go;
        }

        static GameObject Explosion(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<AudioSource>();
            Obj("Particles", go.transform, Vector3.zero).AddComponent<ParticleSystem>();
            // An explosion lasts 2 s and carries a sound and a particle child.
            go.AddComponent<ExplosionController>().lifeTime = 2f;
            return go;
        }

        // ---- Weapons: the player's missiles and bombs, the enemies' missiles and bombs ----

        static GameObject PlayerMissile<T>(string name, MissilePool.Type type, int damage) where T : MissileController
        {
            var go = new GameObject(name);
            Body<SphereCollider>(go, Vector3.one * 2f, true, true);
            go.AddComponent<AudioSource>();
            GameObject body = Obj("Body", go.transform, Vector3.zero);
            Renderer flame = Rendered("Flame", go.transform);
            // Only the air-to-ground missile gets a camera, and it starts hidden.
            GameObject cam = typeof(T) == typeof(AirToGroundController) ? Cam("MissileCamera", go.transform).gameObject : null;
            if (cam != null) cam.SetActive(false);
            T missile = go.AddComponent<T>();
            missile.missile = body;
            missile.flameRenderer = flame;
            missile.type = type;
            missile.damage = damage;
            missile.maxSpeed = 500f;
            missile.turnSpeed = 120f;
            if (missile is AirToGroundController agm) agm.camObj = cam;
            // Rockets carry their own explosion prefab.
            if (missile is HighPowerMissileController) missile.explosionPrefab = EngineHost.Asset(() => Explosion("RocketExplosion"));
            return go;
        }

        /// <summary>
        /// The bomb is kinematic with no collider, carrying 200 damage over a 150 m radius. Its
        /// camera, 100 m up, starts hidden, and its fins hold the "drop" clip.
        /// </summary>
        static GameObject BombPrefab()
        {
            var go = new GameObject("Bomb");
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            go.AddComponent<AudioSource>();
            Bomb bomb = go.AddComponent<Bomb>();
            bomb.missile = Obj("Body", go.transform, Vector3.zero);
            bomb.flameRenderer = Rendered("Flame", go.transform);
            bomb.type = MissilePool.Type.BOMB;
            bomb.damage = 200;
            bomb.explosionRadius = 150f;
            bomb.camHeigth = 100;
            bomb.camObj = Cam("BombCamera", go.transform).transform;
            bomb.camObj.gameObject.SetActive(false);
            bomb.animName = "drop";
            bomb.animObj = Animated("Fins", go.transform, bomb.animName);
            bomb.launchSound = Clip("BombDrop", 1f);
            return go;
        }

        static GameObject EnemyMissile()
        {
            var go = new GameObject("EnemyMissile");
            Body<SphereCollider>(go, Vector3.one * 2f, true, true);
            Obj("Body", go.transform, Vector3.zero);
            MissileControllerAI missile = go.AddComponent<MissileControllerAI>();
            // Child 0 is the Body made two lines up, the only child at that point. The Flame is
            // added afterwards.
            missile.missile = go.transform.GetChild(0).gameObject;
            missile.flameRenderer = Rendered("Flame", go.transform);
            missile.type = MissilePool.Type.ENEMY_SIMPLE;
            missile.damage = 25;
            missile.maxSpeed = 300f;
            missile.acceleration = 100f;
            missile.turnSpeed = 120f;
            missile.hitDistance = 25f; // its proximity fuse
            missile.lifeTime = 12f;
            return go;
        }

        static GameObject EnemyBombPrefab()
        {
            var go = new GameObject("EnemyBomb");
            // The enemy bomb is a solid 3 m box under physics. Gravity is turned back on after
            // Body disables it, so the bomb falls.
            Body<BoxCollider>(go, Vector3.one * 3f, false, false);
            go.GetComponent<Rigidbody>().useGravity = true;
            EnemieBomb bomb = go.AddComponent<EnemieBomb>();
            bomb.targetTag = "DefendTarget";
            bomb.damage = 100;
            return go;
        }

        // ---- Enemies ----

        /// <summary>
        /// An enemy prefab of one AI kind: "aircraft", "bomber", "helicopter", "ship", "frigate",
        /// "launcher" (missile launcher) or "bunker". Missions put them in their EnemyContainers.
        /// </summary>
        internal static Transform Enemy(string kind)
        {
            // Unknown kinds throw from EnemyBody.
            return EngineHost.Asset(() => EnemyBody(kind)).transform;
        }

        static GameObject EnemyBody(string kind)
        {
            // Every enemy is tagged Enemy and is a kinematic solid box 30 m across with 100 hit
            // points.
            var go = new GameObject(kind) { tag = "Enemy" };
            Body<BoxCollider>(go, Vector3.one * 30f, false, true);
            DamageReceiver receiver = go.AddComponent<DamageReceiver>();
            receiver.hitPoints = 100f;
            // Only helicopters fall before they die.
            receiver.fallAndDie = kind == "helicopter";
            receiver.explosionType = ExplosionPool.ExplosionType.simple;
            Transform body = Obj("Body", go.transform, Vector3.zero).transform;
            Rendered("Mesh", body);
            // The gun sits 18 m ahead of the center, at the box's front.
            Transform gun = Obj("Gun", go.transform, new Vector3(0f, 0f, 18f)).transform;
            gun.gameObject.AddComponent<AudioSource>();
            EnemyController controller = Obj("EnemyController", go.transform, Vector3.zero).AddComponent<EnemyController>();
            controller.camObj = Cam("EnemyCamera", controller.transform).gameObject;

            EnemyAI ai;
            switch (kind)
            {
                case "aircraft":
                    AircraftAI jet = go.AddComponent<AircraftAI>();
                    jet.minDistance = 150f;
                    jet.missileAimDistance = 1500f;
                    jet.missileLaunchDelay = 8f;
                    jet.turnRadius = 300f;
                    jet.missilePrefab = EngineHost.Asset(EnemyMissile).transform;
                    // A destroyed aircraft shows a flash and pushes its wreck forward with force
                    // 10 and torque 5. It is gone after 3 s.
                    CustomDeath death = go.AddComponent<CustomDeath>();
                    death.baseMesh = body.gameObject;
                    GameObject piece = Obj("Wreck", go.transform, Vector3.zero);
                    piece.AddComponent<Rigidbody>();
                    death.pieces = new[] { new Debris { piece = piece, torque = 5f, torqueRot = Vector3.forward, force = 10f, forceDir = Vector3.forward } };
                    death.destroyTime = 3f;
                    death.useFlash = true;
                    ai = jet;
                    break;
                case "bomber":
                    BomberAI bomber = go.AddComponent<BomberAI>();
                    bomber.bombPref = EngineHost.Asset(EnemyBombPrefab);
                    bomber.bombAmmo = 3;
                    bomber.bombingInterval = 0.1f;
                    bomber.bomb = true;
                    // In range right over the target (the path's 400 m up, within 25 m across); the bombs drop straight down.
                    bomber.bombSquareDistance = 400f * 400f + 25f * 25f;
                    bomber.bombDirection = Vector3.zero;
                    Follower(go, "BomberPath", 80f, false);
                    ai = bomber;
                    break;
                case "helicopter":
                    HeliAI heli = go.AddComponent<HeliAI>();
                    heli.body = body;
                    heli.shootDistance = 800f;
                    heli.rotationSpeed = 2f;
                    Follower(go, "HeliPath", 40f, true);
                    ai = heli;
                    break;
                case "ship":
                    ShipAI ship = go.AddComponent<ShipAI>();
                    ship.body = body;
                    ship.missileLauncher = gun;
                    ship.missileInterval = 8f;
                    ship.shootDistance = 800f;
                    ship.missileDistance = 3000f;
                    ai = ship;
                    break;
                case "frigate":
                    FrigateAI frigate = go.AddComponent<FrigateAI>();
                    frigate.missilePrefab = EngineHost.Asset(EnemyMissile).transform;
                    ai = frigate;
                    break;
                case "launcher":
                    MissileShooterAI launcher = go.AddComponent<MissileShooterAI>();
                    launcher.missileInterval = 6f;
                    launcher.missileDistance = 3000f;
                    ai = launcher;
                    break;
                case "bunker":
                    ai = go.AddComponent<Bunker>();
                    // A bunker is a static ground unit.
                    ai.isStaticGrounded = true;
                    // A guide arrow over it (seen through the arrow camera) grows with the player's
                    // distance and comes down onto it as the player nears.
                    ai.showGuideArrow = true;
                    ai.arrowModel = Obj("GuideArrow", go.transform, Vector3.zero);
                    Rendered("Mesh", ai.arrowModel.transform);
                    ArrowTarget arrow = ai.arrowModel.AddComponent<ArrowTarget>();
                    arrow.distConst = 0.01f;
                    arrow.move = true;
                    arrow.startPos = new Vector3(0f, 200f, 0f);
                    // The arrow moves between 200 m and 40 m above the bunker.
                    arrow.endPos = new Vector3(0f, 40f, 0f);
                    break;
                default:
                    throw new ArgumentException("no enemy kind " + kind);
            }
            // The name is the kind with its first letter raised, so "frigate" gives "Frigate". An
            // empty kind has already thrown at the default case.
            ai.enemyName = char.ToUpper(kind[0]) + kind.Substring(1);
            ai.machinegun = gun;
            // These values are shared by every kind, after its own settings.
            ai.reward = 100;
            ai.velo = 100f;
            ai.shootInterval = 0.3f;
            ai.accuracy = 2f;
            return go;
        }

        static void Follower(GameObject go, string path, float speed, bool loop)
        {
            PathFollower follower = go.AddComponent<PathFollower>();
            follower.waypointKeyName = path;
            follower.speed = speed;
            // A waypoint counts as reached within 20 m.
            follower.wptPrecision = 20f;
            follower.loop = loop;
        }

        /// <summary>A target the player defends, tagged DefendTarget (what bombers and EnemieBomb aim at).</summary>
        internal static GameObject DefendTarget(string name, string deathTag, int life, Transform parent, Vector3 at)
        {
            GameObject go = Obj(name, parent, at);
            go.tag = "DefendTarget";
            // The target is a solid 60×20×60 kinematic box.
            Body<BoxCollider>(go, new Vector3(60f, 20f, 60f), false, true);
            DeffendTarget target = go.AddComponent<DeffendTarget>();
            target.life = life;
            // With localization ignored, the name is shown as given, and the death message plays
            // by its own tag.
            target.ignoreL8n = true;
            target.defendName = name;
            target.deathMessage = new AvtMessage { tag = deathTag, icon = AvtMessage.Icon.SOLDIER, duration = 3f };
            return go;
        }

        /// <summary>J22: the player's carrier, its parts passing damage up to CarrierController's life bar.</summary>
        static GameObject Carrier()
        {
            var go = new GameObject("Carrier") { tag = "Carrier" };
            // Its parts stand on the terrain top (y = 0); the root, which its attackers aim at, 5 m above it.
            go.transform.position = new Vector3(0f, 5f, -1500f);
            CarrierController carrier = go.AddComponent<CarrierController>();
            carrier.totalPoints = 100f;
            carrier.explosion = EngineHost.Asset(() => Explosion("CarrierExplosion")).transform;
            string[] parts = { "Deck", "Tower", "Hull" };
            for (int i = 0; i < parts.Length; i++)
            {
                // The parts lie 80 m apart along z at local y 10, so world y 15. With 30 m boxes
                // they span y 0 to 30. Along z they sit at -1580, -1500 and -1420, each 80 long,
                // end to end.
                GameObject part = Obj(parts[i], go.transform, new Vector3(0f, 10f, (i - 1) * 80f));
                Body<BoxCollider>(part, new Vector3(60f, 30f, 80f), false, true);
                part.AddComponent<CarrierPartDamageReceiver>();
            }
            return go;
        }

        // ---- The player's airplane ----

        /// <summary>
        /// The weapons every airplane carries: missiles, bombs, air-to-ground missiles and rockets
        /// (high-power missiles that blast everything around their hit); the Tiger carries
        /// multi-missiles too.
        /// </summary>
        static CAmmoContainer[] PlayerWeapons(string plane)
        {
            var weapons = new List<CAmmoContainer>
            {
                new CAmmoContainer { id = 0, aName = "Missile", type = AmmoType.Simple, amount = 6, maxAmount = 12, cooldown = 0.5f },
                new CAmmoContainer { id = 1, aName = "Bomb", type = AmmoType.Bomb, amount = 4, maxAmount = 8, cooldown = 1f },
                new CAmmoContainer { id = 2, aName = "AGM", type = AmmoType.AGM, amount = 2, maxAmount = 4, cooldown = 1f },
                new CAmmoContainer { id = 3, aName = "Rockets", type = AmmoType.Rocket, amount = 10, maxAmount = 20, cooldown = 0.3f },
            };
            // The check uses the prefab's name at build time ("Tiger"), since FlightParts runs in
            // Plane's builder before any copy is renamed.
            if (plane == "Tiger") weapons.Add(new CAmmoContainer { id = 4, aName = "Multi", type = AmmoType.Multi, amount = 4, maxAmount = 8, cooldown = 0.5f });
            return weapons.ToArray();
        }

        /// <summary>
        /// What makes an airplane prefab (Airplanes.cs) fly and fight: body, motion, weapons, a cockpit
        /// view and, on a child named and tagged "Player", the gun and the trigger collider; enemy
        /// bullets hit the "Hull".
        /// </summary>
        static void FlightParts(GameObject plane)
        {
            Rigidbody body = plane.AddComponent<Rigidbody>();
            body.useGravity = false;
            plane.AddComponent<AudioSource>();
            plane.AddComponent<MoverController>();
            AirplaneMotion motion = plane.AddComponent<AirplaneMotion>();
            Transform model = plane.transform.Find("Model");
            // An existing Model child is kept, otherwise an empty one is made.
            motion.model = model != null ? model : Obj("Model", plane.transform, Vector3.zero).transform;
            motion.metalHitSound = Clip("MetalHit", 0.3f);
            plane.AddComponent<AirplaneCombat>().missiles = PlayerWeapons(plane.name);

            GameObject player = Obj("Player", plane.transform, Vector3.zero);
            player.tag = "Player";
            player.AddComponent<BoxCollider>().isTrigger = true;
            // The player trigger is 10×4×10. The guns sit 2 m to either side and 9 m ahead.
            player.GetComponent<BoxCollider>().size = new Vector3(10f, 4f, 10f);
            player.AddComponent<AudioSource>();
            MachineGun gun = player.AddComponent<MachineGun>();
            gun.guns = new[] { Obj("GunLeft", player.transform, new Vector3(-2f, 0f, 9f)).transform, Obj("GunRight", player.transform, new Vector3(2f, 0f, 9f)).transform };
            GameObject hull = Obj("Hull", plane.transform, Vector3.zero);
            hull.tag = "DestructiveCollider";
            hull.AddComponent<BoxCollider>().isTrigger = true;
            // The Hull trigger, 12×6×12, is a little larger than the player's. It is tagged
            // DestructiveCollider.
            hull.GetComponent<BoxCollider>().size = new Vector3(12f, 6f, 12f);
            // The aim target at the airplane's center is tagged enemyAimTgt.
            Obj("AimTarget", plane.transform, Vector3.zero).tag = "enemyAimTgt";
            Cockpit cockpit = Obj("Cockpit", plane.transform, new Vector3(0f, 1f, 2f)).AddComponent<Cockpit>();
            cockpit.panelCam = Cam("PanelCamera", cockpit.transform);
            cockpit.fovAdjust = new Vector3(0f, 0f, 0.5f);
            plane.GetComponent<Airplane>().cockpit = cockpit;
        }

        /// <summary>
        /// The enemies of each mission (by id), put in the mission's copy: ready-placed ones (counted
        /// at start) and waves its EnemyContainers spawn; mission targets where the mission names them.
        /// </summary>
        static void MissionEnemies(Mission m)
        {
            Transform t = m.transform;
            // Every mission's waves spawn 2 s apart.
            m.spawnInterval = 2f;
            switch (m.missionID)
            {
                case 1:
                    Place("bunker", t, new Vector3(0f, 0f, 3000f));
                    Wave(m, false, new Vector3(0f, 500f, 2500f), "aircraft");
                    break;
                case 2:
                    DefendTarget("Harbor", "M2_HARBOR_LOST", 300, t, new Vector3(0f, 0f, 1500f));
                    // The two bombers are mission targets and start at the first waypoint of
                    // BomberPath.
                    Wave(m, true, new Vector3(-1200f, 400f, 1500f), "bomber", "bomber");
                    Wave(m, false, new Vector3(300f, 150f, 1500f), "helicopter");
                    break;
                case 3:
                    // The ship and the frigate are this mission's targets.
                    Place("ship", t, new Vector3(-200f, 0f, 3000f)).GetComponent<DamageReceiver>().isMissionTarget = true;
                    Place("frigate", t, new Vector3(200f, 0f, 3200f)).GetComponent<DamageReceiver>().isMissionTarget = true;
                    Place("launcher", t, new Vector3(0f, 0f, 3500f));
                    break;
                case 4:
                    // The first launcher stands 500 m behind the start and aims at the carrier,
                    // 1000 m further back.
                    Place("launcher", t, new Vector3(0f, 0f, -500f)).GetComponent<MissileShooterAI>().targetTag = "Carrier";
                    Place("frigate", t, new Vector3(0f, 0f, 3000f));
                    Place("launcher", t, new Vector3(300f, 0f, 2800f));
                    Wave(m, false, new Vector3(0f, 500f, 2500f), "aircraft", "aircraft");
                    break;
                case 5:
                    DefendTarget("Radar station", "M5_RADAR_LOST", 400, t, new Vector3(0f, 0f, 1500f));
                    Wave(m, false, new Vector3(-1200f, 400f, 1500f), "bomber", "bomber");
                    Wave(m, false, new Vector3(0f, 500f, 2500f), "aircraft", "helicopter");
                    Place("bunker", t, new Vector3(500f, 0f, 3000f));
                    Place("frigate", t, new Vector3(-800f, 0f, 2500f));
                    // The ambush zone sits 500 m up, 1500 m ahead.
                    Ambush(t, new Vector3(0f, 500f, 1500f));
                    break;
                default:
                    // Any other mission id gets one bunker.
                    Place("bunker", t, new Vector3(0f, 0f, 3000f));
                    break;
            }
        }

        /// <summary>A ground unit on the terrain top (y = 0): its 30 m body stands on it, so its gun and launcher are clear of the ground.</summary>
        static GameObject Place(string kind, Transform mission, Vector3 at)
        {
            GameObject go = UnityEngine.Object.Instantiate(Enemy(kind).gameObject, mission, false);
            go.name = kind;
            // Lifting 15 m puts the center of the 30 m box 15 m up, so it spans y 0 to 30 on the
            // terrain top.
            go.transform.localPosition = at + Vector3.up * 15f;
            return go;
        }

        /// <summary>A missile ambush (OnTriggerMissile): entering its zone warns; while inside, a missile comes from behind each interval.</summary>
        static void Ambush(Transform mission, Vector3 at)
        {
            GameObject zone = Obj("MissileAmbush", mission, at);
            zone.layer = 8; // as the mission area's: only the player meets it, not the missiles
            zone.AddComponent<BoxCollider>().isTrigger = true;
            // The zone is 600 m wide, 300 m tall and 1000 m deep.
            zone.GetComponent<BoxCollider>().size = new Vector3(600f, 300f, 1000f);
            zone.AddComponent<AudioSource>();
            OnTriggerMissile ambush = zone.AddComponent<OnTriggerMissile>();
            ambush.missile = EngineHost.Asset(EnemyMissile);
            // Missiles start 20 m right of the player and 300 m back, every 2 s while inside.
            ambush.launchPos = new Vector3(20f, 0f, -300f);
            ambush.shootInterval = 2f;
            ambush.warningMsg = new MessageGroup { messages = new[] { new AvtMessage { tag = "M5_AMBUSH", icon = AvtMessage.Icon.AWACS, duration = 3f } } };
            ambush.incomingMsg = new MessageGroup { messages = new[] { new AvtMessage { tag = "M5_INCOMING", icon = AvtMessage.Icon.PILOT, duration = 2f } } };
        }

        static void Wave(Mission mission, bool targets, Vector3 at, params string[] kinds)
        {
            EnemyContainer wave = Obj("Wave", mission.transform, Vector3.zero).AddComponent<EnemyContainer>();
            // The wave joins mission.enemies, and every one of its enemies is a mission target or
            // none is.
            mission.enemies.Add(wave);
            wave.isTarget = targets;
            wave.prefabs = Array.ConvertAll(kinds, Enemy);
            wave.spawnPoints = new Transform[kinds.Length];
            // Spawn points step 150 m along x, so two enemies at (0, 500, 2500) start at x 0 and x
            // 150.
            for (int i = 0; i < kinds.Length; i++) wave.spawnPoints[i] = Obj("Spawn" + i, wave.transform, at + new Vector3(150f * i, 0f, 0f)).transform;
        }

        static Mission ChosenMission(GameContentController content)
        {
            List<Mission> all = content.GetAllMissions();
            // Null entries are skipped. The match is the saved next mission id.
            Mission chosen = all.Find(m => m != null && m.missionID == Player.Instance.NextMissionID);
            // An empty mission list gives null.
            if (chosen != null || all.Count == 0) return chosen;
            // None saved: the first mission, chosen as the mission screen chooses it (its campaign, then the mission).
            Player.Instance.CurrentCampaignID = System.Array.Find(content.campaigns, c => c.missions.Contains(all[0])).campaign_name;
            Player.Instance.SetNextMission(all[0]);
            return all[0];
        }
    }
}
