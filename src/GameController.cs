/*
 * Drives one gameplay scene and the static Instance that other scripts use to reach it; a newer
 * controller destroys the old one in Awake. Start applies saved light and cloud settings, then
 * starts either a landing sequence or a mission (accelerometer calibration, mission record,
 * carried-over ammo). Pausing comes from Escape or from the app losing focus or going to the
 * background. It freezes audio, radar, minimap, UI and time, and disables this component until
 * Unpause. Outcome methods set missionEnded once, tick rentals, and then play a death sequence or
 * load loadLevel through LoadingScreen. Ads are shown and hidden through AD.Singleton around
 * pause, retry, death and quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



using System;
using System.Xml.Serialization;

using UnityEngine.SceneManagement;
using UnityEngine.Events;
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Copied into timer at Start.
    /// </summary>
    public float missionTime;
    public ConfirmDialog confirmDial;
    public MusicController music;

    public InGameMenu inGameMenu;
    public InGameOptions inOptions;

    public AdjustAccelerometer adjustAccel;

    static GameController instance;

    bool paused;
    bool missionEnded;

    bool showingAd;

    bool keepEventSystemOn;

    /// <summary>
    /// The first OnApplicationFocus call after load is consumed without pausing; only later focus
    /// events can pause.
    /// </summary>
    bool firstPause = true;

    /// <summary>
    /// Audio sources paused by MuteAudio, so that UnmuteAudio resumes exactly those.
    /// </summary>
    List<AudioSource> nowPlayingAudios;

    float timer;
    float timerBlinker;

    int waves;

    public static GameController Instance { get { return instance; } }
    public bool IsPaused { get { return paused; } }

    Rect pauseArea;
    Vector2 size;

    public int Waves
    {
        get { return waves; }
    }

    /// <summary>
    /// Scene name read by Load; every exit path assigns it before calling Load.
    /// </summary>
    string loadLevel;

    AdMessage adWindow;

    public bool MissionEnded
    {
        get { return missionEnded; }
    }
    
    public AD.AdInfo optionsBannerInfo;
    public AD.AdInfo retryBannerInfo;
    public AD.AdInfo endInterstitialInfo;

    public GameObject spcmWindPref;
    public GameObject adWindPref;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;

        // Wave count is one past the completed missions, e.g. 4 completed gives 5.
        waves = Player.Instance.MissionsCompleted + 1;

        // The spawned window supplies the AdMessage that ShowLocalAd displays.
        GameObject go = Instantiate(spcmWindPref);
        adWindow = go.GetComponent<AdMessage>();
        
    }

    ChooseController.Callback callback;
    GameObject radarCameraObj;
    GameObject screenInputObj;

    public GameObject eventSystem;
    public GameObject loadingCanvas;

    // Use this for initialization
    void Start()
    {
        radarCameraObj = GameObject.Find("RadarCamera");
        screenInputObj = GameObject.Find("ScreenInput");

        nowPlayingAudios = new List<AudioSource>();

        // -1 equals SleepTimeout.NeverSleep, so the device screen stays on during play.
        Screen.sleepTimeout = -1;
        timer = missionTime;

        // ADJUSTING LIGHT
        GameObject go = GameObject.Find("Directional light");
        Light light = null;
        if (go) { light = go.GetComponent<Light>(); }
        if (light)
        {
            if (StateKeeper.Instance.useLight)
            {
                light.shadows = LightShadows.Hard;
                light.shadowBias = 0.25f;
            }
            else
            {
                light.shadows = LightShadows.None;
            }
        }

        // Turning clouds off also removes fog, the movement effect and the light's flare.
        if (!StateKeeper.Instance.UseClouds)
        {
            MovementEffect.Instance.gameObject.SetActive(false);
            RenderSettings.fog = false;

            if (light)
            {
                light.flare = null;
            }
        }
        
        // Landing scenes bypass SetupMission, so missionName and airplaneName are never set there.
        if (LandingManager.IsLandingScene())
        {
            LandingManager.Instance.SetupAndStart();
        }
        else
        {
            SetupMission();
        }
    }

    void SetupMission()
    {
        // The calibration prompt appears only with accelerometer controls, when not yet calibrated
        // this session, outside the editor and outside the tutorial.
        if (StateKeeper.Instance.MMControl == MovementManagerControls.Accelerometer)
        {
            if (!StateKeeper.Instance.calibAccelThisSession)
            {
                if (!Application.isEditor)
                {
                    if (!IsTutorial())
                    {
                        StartCoroutine("ConfigAccel");
                    }
                }
            }
        }

        MissionManager missionManager = MissionManager.Instance;
        Mission mission = missionManager.CurrentMission;

        missionName = mission.GetMissionNameInEnglish();
        airplaneName = PlaneManager.Instance.Airplane.pName;

        // The mission record must exist before LoadAmmo and the free-flight flag below write into
        // the player's current mission.
        Player.Instance.NewMission(missionName, mission.difficult, airplaneName, MissionManager.Instance.CurrentMission.AchievementID);
        GameEventsManager.Instance.BeganMission(missionName);

        LoadAmmo();

        if (missionManager.CurrentMission.type == MissionType.FREEFLIGHT)
        {
            Player.Instance.CurrentMission.freeFlight = true;
        }

        IngameRetryCoins.Instance.Setup();

        missionManager.StartMission();
    }

    void LoadAmmo()
    {
        // Adds stored ammo to missile slots whose aName matches; only the first match per slot
        // counts. Example: a slot holding 2 plus a stored entry of 3 with the same name becomes 5.
        if (Player.Instance.ammo != null && Player.Instance.ammo.Count > 0)
        {
            for(int i = 0; i < AirplaneCombat.Instance.missiles.Length; i++)
            {
                foreach(CAmmoContainer ammo in Player.Instance.ammo)
                {
                    if (AirplaneCombat.Instance.missiles[i].aName.Equals(ammo.aName))
                    {
                        AirplaneCombat.Instance.missiles[i].amount += ammo.amount;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Used by the coin-continue path: resets the airplane, calls SetTemporalyInvencibility(1),
    /// then notifies onRestoredAirplane listeners.
    /// </summary>
    void ResetAirplane()
    {
        AirplaneMotion player = AirplaneMotion.Instance;
        
        player.Reset();
        player.SetTemporalyInvencibility(1);

        onRestoredAirplane.Invoke();
    }

    void Update()
    {
        // Pause disables this component, so Update stops running while paused; resuming comes
        // through the menu's Unpause callback, not Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (missionEnded)
            {
                return;
            }
            if (showingAd) { return; }

            TogglePause();
        }
    }
    
    public void ShowAd(System.Action call, string title)
    {
        showingAd = true;
        ShowLocalAd(call, title);
    }

    IEnumerator WaitAndUnscaleTime()
    {
        // Time is slowed almost to a stop rather than set to 0, for waitFramesToUnscale frames,
        // then restored to 1.
        Time.timeScale = 0.00001f;
        Debug.Log("Timescale " + Time.timeScale);
        int waitFrames = StateKeeper.Instance.waitFramesToUnscale;
        for (int i = 0; i < waitFrames; i++)
        {
            yield return 0;
        }
        Time.timeScale = 1;
        Debug.Log("Timescale " + Time.timeScale);
    }

    /// <summary>
    /// Waits one frame, shows the end interstitial, then waits 1 second of scaled time before
    /// running the callback.
    /// </summary>
    IEnumerator WaitAndShowAds(System.Action call)
    {
        yield return 0;

        if(AD.Singleton.instance != null)
        {
            AD.Singleton.instance.Show(endInterstitialInfo);
        }

        yield return new WaitForSeconds(1);
        
            call();
        
    }

    public void ShowLocalAd(System.Action call, string title)
    {
        // The event system is turned on so the ad window can receive input.
        eventSystem.SetActive(true);
        adWindow.Show( call, title );
    }

    IEnumerator WaitAndShowAd()
    {
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Advances the rental counters of the current airplane and the selected mission; called on
    /// each mission end path.
    /// </summary>
    void TickRental()
    {
        AirplaneRental.Instance.RentalTick(PlaneManager.Instance.Airplane);
        MissionRental.Instance.RentalTick(Player.Instance.SelectedMission);
    }

    public void ScoreEnemy(EnemyAI enemy)
    {
        ScoreManager.Instance.Scored(enemy.reward);
    }
    
    public void TogglePause()
    {
        if (paused)
        {
            Unpause();
        }
        else
        {
            Pause();
        }
    }

    /// <summary>
    /// Elements freeze and the menu opens first; disabling this component then stops Update and the
    /// focus and pause handlers from acting again until Unpause.
    /// </summary>
    void Pause()
    {
        PauseElements();
        ShowInGameMenu();

        paused = true;
        enabled = false;
        
        if (AD.Singleton.instance != null)
        {
            AD.Singleton.instance.Show(optionsBannerInfo);
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // A disabled controller (paused, loading or waiting on the retry offer) ignores focus
        // changes.
        if (!enabled) { return; };

        if (firstPause)
        {
            firstPause = false;
            return;
        };

        if (missionEnded)
        {
            return;
        };

        if (!paused)
        {
            Pause();
        }
    }
    
    void OnApplicationPause(bool pauseStatus)
    {
        if (!enabled) { return; };

        if (missionEnded)
        {
            return;
        };

        if (paused)
        {
            MuteAudio();
        }

        // Sending the app to the background while playing pauses the game.
        if (pauseStatus && !paused)
        {
            Pause();
        }
    }

    void ShowInGameMenu()
    {
        // Menu callbacks in order: resume, open options, ask to quit.
        inGameMenu.Show(Unpause, ShowInGameOptions, AskQuit);
    }

    void ShowInGameOptions()
    {
        inOptions.Show(BackFromOptions);
    }

    /// <summary>
    /// Saves settings, reapplies the control scheme to the input components when GameInput exists,
    /// then returns to the pause menu.
    /// </summary>
    void BackFromOptions()
    {
        StateKeeper.Instance.Save();
        if (GameInput.Instance != null)
        {
            GameInput.Instance.Setup();
            MoverController.Instance.CheckControls();
            AirplaneMotion.Instance.CheckControls();
            ScreenInput.Instance.RecheckControls();
        }
        ShowInGameMenu();
    }

    /// <summary>
    /// The first call collects every playing source and pauses it. While the list is non-empty,
    /// later calls only re-pause those same sources and do not search again.
    /// </summary>
    void MuteAudio()
    {
        if (nowPlayingAudios.Count == 0)
        {
            // mute all playing audios
            var audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach (AudioSource audio in audios)
            {
                if (audio.isPlaying) { nowPlayingAudios.Add(audio); audio.Pause(); }
            }
        }
        else
        {
            foreach (AudioSource audio in nowPlayingAudios)
            {
                if (audio) { audio.Pause(); }
            }
        }
    }

    /// <summary>
    /// Resumes each recorded source that still exists, then clears the list so the next MuteAudio
    /// rescans.
    /// </summary>
    void UnmuteAudio()
    {
        if (nowPlayingAudios != null)
        {
            foreach (AudioSource audio in nowPlayingAudios)
            {
                if (audio) { audio.Play(); }
            }
        }
        nowPlayingAudios.Clear();
    }

    public UnityEvent onMissionFailed;
    public UnityEvent onMissionEnd;
    public UnityEvent onPause;
    public UnityEvent onUnpause;
    public UnityEvent onRestoredAirplane;

    /// <summary>
    /// Also used by CheckRetryCoins and ConfigAccel, which freeze the scene this way without
    /// setting the paused flag.
    /// </summary>
    public void PauseElements()
    {
        onPause.Invoke();

        // Pause radar
        if (ShouldHideRadar()) { HideRadar(true); }
        
        // Pause all music audios
        MuteAudio();

        // Pause minimap
        if (MinimapCamera.Instance != null) { MinimapCamera.Instance.OnPause(); }

        // Pause UI
        if (UIManager.Instance != null)
        {
            UIManager.Instance.screenInput.gameObject.SetActive(false);
            UIManager.Instance.uiGameplay.gameObject.SetActive(false);
            UIManager.Instance.uiText.gameObject.SetActive(false);
            UIManager.Instance.uiHangarEnd.gameObject.SetActive(false);
        }
        if (ScreenInput.Instance != null)
        {
            ScreenInput.Instance.OnPause();
        }

        // pauses avatar animations
        if (AvatarPlayback.Instance != null)
        {
            AvatarPlayback.Instance.OnPause();
        }

        Cursor.visible = true;
        // With timeScale 0, physics and scaled-time waits stop advancing until Unpause sets it
        // back to 1.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Mirrors PauseElements step by step, then restores time, clears paused, re-enables this
    /// component and hides the options banner.
    /// </summary>
    public void Unpause()
    {
        if (onUnpause != null)
        {
            onUnpause.Invoke();
        }

        // Unpause radar
        if (ShouldHideRadar()) { HideRadar(false); }
        
        // Unpause audio
        UnmuteAudio();

        // Unpause  minimap
        if (MinimapCamera.Instance != null) { MinimapCamera.Instance.OnUnpause(); }

        // Unpause UI
        if (UIManager.Instance != null)
        {
            UIManager.Instance.screenInput.gameObject.SetActive(true);
            UIManager.Instance.uiGameplay.gameObject.SetActive(true);
            UIManager.Instance.uiText.gameObject.SetActive(true);
            UIManager.Instance.uiHangarEnd.gameObject.SetActive(true);
        }
        if (ScreenInput.Instance != null)
        {
            ScreenInput.Instance.OnUnpause();
        }

        // Unpause avatar animations
        if (AvatarPlayback.Instance != null)
        {
            AvatarPlayback.Instance.OnResume();
        }

        Time.timeScale = 1;

        paused = false;
        enabled = true;

        if (AD.Singleton.instance != null)
        {
            AD.Singleton.instance.Hide(optionsBannerInfo);
        }
    }

    /// <summary>
    /// Radar is toggled only outside the tutorial and outside landing scenes.
    /// </summary>
    bool ShouldHideRadar()
    {
        return !StateKeeper.Instance.isOnTutorial && !LandingManager.IsLandingScene();
    }


    /// <summary>
    /// The RadarCamera object is switched only if Start found it, but RadarCamera.Instance is
    /// stopped or started in every case.
    /// </summary>
    public void HideRadar(bool hide)
    {
        if (radarCameraObj)
        {
            radarCameraObj.SetActive(!hide);
        }
        if (hide)
        {
            RadarCamera.Instance.Stop();
        }
        else
        {
            RadarCamera.Instance.Starter();
        }
    }

    public void HideAndDisableRadarUI(bool hide)
    {
        HideRadar(hide);
        ScreenInput.Instance.ShowCompass(!hide);
    }

    ConfirmDialog.ConfirmAction deniedCallback;
    ConfirmDialog.ConfirmAction confirmCallback;

    void AskQuit()
    {
        // Declining returns to the pause menu instead of resuming.
        confirmDial.Confirm(Localization.GlobalStr("MENU_ARE_YOU_SURE"), QuitGame, ShowInGameMenu);
    }

    /// <summary>
    /// Destination depends on context: tutorial goes to the title and marks the tutorial skipped,
    /// landing and free flight go to MissionScreen (free flight first records remaining missiles),
    /// and combat goes to the title with a quit event and an interstitial.
    /// </summary>
    public void QuitGame()
    {
        bool quitToTitle = false;
        if (IsTutorial())
        {
            loadLevel = StateKeeper.Instance.TitleScreenName;
            IngameTutorial.PlayerSkipedTutorial();
        }
        else if (LandingManager.IsLandingScene())
        {
            loadLevel = "MissionScreen";
        }
        else if (MissionManager.Instance.CurrentMission.type == MissionType.FREEFLIGHT)
        {
            loadLevel = "MissionScreen";

            Player.Instance.RemainingMissiles();
        }
        else // ON COMBAT
        {
            quitToTitle = true;
            loadLevel = StateKeeper.Instance.TitleScreenName;
            GameEventsManager.Instance.QuitMission(missionName, airplaneName);
        }

        if (AD.Singleton.instance != null)
        {
            AD.Singleton.instance.Hide(optionsBannerInfo);
            if (quitToTitle)
            {
                AD.Singleton.instance.Show(endInterstitialInfo);
            }
        }

        Load(true);
    }

    /// <summary>
    /// Listeners run before the scene is cleaned up and the end-of-mission flow starts.
    /// </summary>
    public void EndStage()
    {
        
        onMissionEnd.Invoke();
        ClearMemory();
        EndMission.Instance.MissionEnded();
    }

    /// <summary>
    /// Bullets, water and terrain go at once; particles, enemies, the enemy camera target and
    /// pooled bullets are removed in steps by ClearingMemory.
    /// </summary>
    public void ClearMemory()
    {
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("tiro");
        for (int i = 0; i < bullets.Length; i++)
        {
            Destroy(bullets[i]);
        }

        GameObject[] water = GameObject.FindGameObjectsWithTag("water");
        for (int i = 0; i < water.Length; i++)
        {
            Destroy(water[i]);
        }

        GameObject[] terrain = GameObject.FindGameObjectsWithTag("Terrain");
        for (int i = 0; i < terrain.Length; i++)
        {
            Destroy(terrain[i]);
        }

        StartCoroutine("ClearingMemory");
    }

    IEnumerator ClearingMemory ()
    {
        GameObject[] particles = GameObject.FindGameObjectsWithTag("Particle");
        for (int i = 0; i < particles.Length; i++)
        {
            Destroy(particles[i]);
        }
        // WaitForSeconds uses scaled time, so these one-second steps stall while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(1);

        MissionManager.Instance.CurrentMission.DestroyEnemies();

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            Destroy(enemies[i]);
        }
        yield return new WaitForSeconds(1);
        Destroy(EnemyCameraControl.Instance.current);
        yield return new WaitForSeconds(1);
        AmmoPool.Instance.DestroyBullets();
    }

    /// <summary>
    /// lockTime chooses LoadingScreen's LoadSceneLockTime over plain LoadScene; both load
    /// loadLevel.
    /// </summary>
    public void Load(bool lockTime)
    {
        StateKeeper.Instance.currentMusic++; // register that this chart was played
        enabled = false; // prevent calling twice

        if (lockTime)
        {
            LoadingScreen.Instance.LoadSceneLockTime(loadLevel);
        }
        else
        {
            LoadingScreen.Instance.LoadScene(loadLevel);
        }
        
    }

    /// <summary>
    /// After the end-of-mission stats, a set landing flag sends the player to the landing scene for
    /// their airplane; otherwise to the mission screen.
    /// </summary>
    public void FinishedMissionEndedStats()
    {
        if (StateKeeper.Instance.landing)
        {
            loadLevel = LandingManager.GetLandingSceneForAirplane(PlaneManager.Instance.Airplane);
            Load(true);
        }
        else
        {
            GoToMissionScreen();
        }
        
    }

    /// <summary>
    /// Keeps this object alive across the async load, destroys the music and event system, restores
    /// time once the scene is loaded and then destroys itself.
    /// </summary>
    IEnumerator Loading(bool lockTime)
    {
        if (lockTime)
        {
            Time.timeScale = 0.01f;
        }
        Destroy(this.music.gameObject);

        DontDestroyOnLoad(this.gameObject);
        yield return 0;
        this.enabled = false;

        Destroy(this.eventSystem);

        // Loads and wait the scene to finish loading
        yield return SceneManager.LoadSceneAsync(loadLevel);

        Time.timeScale = 1;
        Destroy(this.gameObject);

    }

    /// <summary>
    /// Reverse of LoadAmmo: copies each missile slot's current amount back into the first stored
    /// ammo entry with the same aName.
    /// </summary>
    public void SetPlayerAmmo()
    {
        for (int i = 0; i < AirplaneCombat.Instance.missiles.Length; i++)
        {
            foreach (CAmmoContainer ammo in Player.Instance.ammo)
            {
                if (AirplaneCombat.Instance.missiles[i].aName.Equals(ammo.aName))
                {
                    ammo.amount = AirplaneCombat.Instance.missiles[i].amount;
                    break;
                }
            }
        }
    }

    public void EnemyKilled()
    {
        MissionManager.Instance.EnemyKilled();
    }
    /// <summary>
    /// The missionEnded guard makes the first outcome win; later complete or fail calls are
    /// ignored.
    /// </summary>
    public void MissionCompleted()
    {
        if (missionEnded) return;
        missionEnded = true;
        if (TimeCountDown.Instance) { TimeCountDown.Instance.Disable(); }
        
        loadLevel = "MissionScreen";

        Player.Instance.currentMission.success = true;
        TickRental();

        // Completion uses an 8 s death sequence with success true; failures use 3 s or 0 s with
        // false.
        StartCoroutine(StaticMethods.Die(8f, true));
    }

    /// <summary>
    /// Unlike the other outcomes, this path has no missionEnded guard and loads the mission screen
    /// right away.
    /// </summary>
    public void MissionSkipped()
    {
        AvatarPlayback.Instance.Disable();
        loadLevel = "MissionScreen";

        Player.Instance.SkippedMission();
        TickRental();
        Load(true);
    }

    public void GoToMissionScreen()
    {
        loadLevel = "MissionScreen";
        Load(true);
    }
    
    public void MissionFailed()
    {
        // onMissionFailed fires before the guard, so listeners run even if the mission already
        // ended.
        if (onMissionFailed != null)
        {
            onMissionFailed.Invoke();
        }

        if (missionEnded) { return; }
        missionEnded = true;

        if (TimeCountDown.Instance) { TimeCountDown.Instance.Disable(); }
        
        loadLevel = "MissionScreen";
        Player.Instance.currentMission.success = false;

        GameEventsManager.Instance.MissionFailed(Player.Instance.CurrentMission);
        TickRental();

        StartCoroutine(StaticMethods.Die(3f, false));
    }


    public void MissionInstantFailed()
    {
        if (missionEnded) { return; }
        missionEnded = true;

        if (TimeCountDown.Instance) { TimeCountDown.Instance.Disable(); }
        
        loadLevel = "MissionScreen";
        Player.Instance.currentMission.success = false;

        GameEventsManager.Instance.MissionFailed(Player.Instance.CurrentMission);
        TickRental();

        StartCoroutine(StaticMethods.Die(0f, false));
    }

    /// <summary>
    /// Skips the death sequence and loads the mission screen without the time lock.
    /// </summary>
    public void MissionInstantFailAndLoad()
    {
        if (missionEnded) { return; }
        missionEnded = true;

        if (TimeCountDown.Instance) { TimeCountDown.Instance.Disable(); }
        
        loadLevel = "MissionScreen";
        Player.Instance.currentMission.success = false;

        GameEventsManager.Instance.MissionFailed(Player.Instance.CurrentMission);
        TickRental();

        Load(false);
    }

    /// <summary>
    /// In landing scenes the landing manager handles the crash. Elsewhere the loss is recorded, and
    /// an already successful mission stops here without retry or ads.
    /// </summary>
    public void Dead()
    {
        if (LandingManager.IsLandingScene())
        {
            LandingManager.Instance.AirplaneExploded();
        }
        else
        {
            Player.Instance.currentMission.lostAirplane = true;

            GameEventsManager.Instance.Died(missionName, airplaneName);

            if (Player.Instance.currentMission.success)
            {
                return;
            }

            // IF PLAYER FAILED

            CheckDiveDown();

            if (AD.Singleton.instance != null)
            {
                AD.Singleton.instance.Hide(optionsBannerInfo);
                // The death interstitial is shown unless remote config turns it off; the default
                // is on.
                if (RemoteConfigManager.GetBool("show_death_interstitial", true))
                {
                    AD.Singleton.instance.Show(endInterstitialInfo);
                }
            }

            CheckRetryCoins();
        }
    }

    /// <summary>
    /// Freezes gameplay elements but puts time back to 1, so the offer runs at normal speed while
    /// this component is disabled.
    /// </summary>
    void CheckRetryCoins()
    {
        PauseElements();
        Time.timeScale = 1;

        enabled = false;
        // The first argument is true once ConsecutiveMissionsFailed reaches 2. Each callback
        // re-enables this component before Unpause, because Unpause alone does not handle the
        // disabled state set above.
        IngameRetryCoins.Instance.Show(GameEventsManager.Instance.ConsecutiveMissionsFailed >= 2 ,
            () => // ON COINS CONTINUE
                {
                    enabled = true;
                    ResetAirplane();
                    Unpause();
                } ,
            () => // ON NOT SPEND COINS, DIRECT TO END SCREEN
                {
                    enabled = true;
                    Unpause();
                    MissionInstantFailAndLoad();
                },
            () => // ON SKIP MISSION
                {
                    enabled = true;
                    Unpause();
                    MissionSkipped();
                },
            () => // ON MANUAL RETRY, USING IAP
                {
                    enabled = true;
                    Unpause();
                    InstantRetry();
                });
    }

    void CheckDiveDown()
    {
        // A dive within 7 seconds of mission start counts, e.g. start at 10 s and death at 15 s
        // gives 5 < 7. Clearing the flag makes the next SetupMission ask for calibration again.
        if (Time.time - MissionManager.Instance.StartTime < 7 && AirplaneMotion.Instance.HasDivedDown())
        {
            // if he is still calibrating
            Debug.Log("Dive down");
            StateKeeper.Instance.calibAccelThisSession = false;
            GameEventsManager.Instance.DivedDown(missionName, airplaneName, Player.Instance.CurrentMission.GetcontrolTypeName());
        }
    }

    /// <summary>
    /// The 0.05 s delay lets Start finish before the scene is frozen for calibration; AccelAdjusted
    /// then unpauses.
    /// </summary>
    IEnumerator ConfigAccel()
    {
        yield return new WaitForSeconds(0.05f);
        PauseElements();
        adjustAccel.Show(AccelAdjusted);        
    }

    void AccelAdjusted()
    {
        Unpause();
    }

    public void SetActiveEventSystem(bool active)
    {
        // keepEventSystemOn blocks only deactivation; activation always goes through.
        if (!active && keepEventSystemOn)
        {
            return;
        }
        eventSystem.SetActive(active);
    }

    public void KeepEventSystemActivated(bool activated)
    {
        keepEventSystemOn = activated;
    }


    /// <summary>
    /// Stores both callbacks so ConfirmRetry or DeniedRetry can hide the retry banner and log the
    /// choice before invoking them.
    /// </summary>
    public void CheckRetry(ConfirmDialog.ConfirmAction confirm, ConfirmDialog.ConfirmAction denied)
    {
        if (AD.Singleton.instance != null)
        {
            AD.Singleton.instance.Show(retryBannerInfo);
        }
        deniedCallback = denied;
        confirmCallback = confirm;
        confirmDial.Confirm(Localization.GlobalStr("ING_RETRY"), ConfirmRetry, DeniedRetry);
    }

    void ConfirmRetry()
    {
        if (AD.Singleton.instance != null)
        {
            AD.Singleton.instance.Hide(retryBannerInfo);
        }

        GameEventsManager.Instance.RetriedMissionFailed(missionName, airplaneName);
        confirmCallback.Invoke();
    }

    void DeniedRetry()
    {
        if (AD.Singleton.instance != null)
        {
            AD.Singleton.instance.Hide(retryBannerInfo);
        }
        GameEventsManager.Instance.DidNotRetriedMissionFailed(missionName, airplaneName);
        deniedCallback.Invoke();
    }

    /// <summary>
    /// Reloads the active scene directly, bypassing LoadingScreen and the usual end-of-mission
    /// bookkeeping.
    /// </summary>
    void InstantRetry()
    {
        WeaponManager.Instance.Retry();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    
    public bool IsTutorial()
    {
        // Tutorial detection depends only on the active scene being named "Tut1".
        return SceneManager.GetActiveScene().name == "Tut1";
    }

    /// <summary>
    /// Set in SetupMission and passed to the analytics events; it stays null in landing scenes.
    /// </summary>
    protected string missionName;
    protected string airplaneName;
    
}
