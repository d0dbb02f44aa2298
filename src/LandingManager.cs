/*
 * Drives a landing mini-game along a spline chosen by mission difficulty. SetupAndStart runs
 * WaitAndSetup, which builds and links the waypoints, sets the starting bonus and hands off to the
 * intro; FinishedIntro then places the plane and reveals the first stretch of waypoints. Each
 * waypoint that is reached reveals more of the path ahead, moves the trigger, updates the distance
 * gauge and can ease the cruise speed down, until waypoint 0 ends the run. Leaving the area or
 * exploding resets the path and takes a penalty from the bonus, unless the run is over or the
 * autopilot is flying the spline. The single instance is reachable through the static Instance
 * property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;


public class LandingManager : MonoBehaviour{

    /// <summary>
    /// Set by the first Awake; IsLandingScene reports whether it is set.
    /// </summary>
    private static LandingManager instance;

    public bool getChildTransfs;
    public bool invertOrder;
    public bool skipIntro;

    /// <summary>
    /// How many waypoints ahead of the player are shown at once.
    /// </summary>
    public int activeWpts = 10;

    private bool reachedFinal;
    private bool autoPilotEngaged;

    /// <summary>
    /// Fallback bonus used when the share of the last mission's money comes to zero.
    /// </summary>
    public int landingBonus = 100000;
    public int penalty = 10000;
    public float bonusPercentage = 0.3f;
    public float airplaneSpeed = 150;
    public float airplaneEndSpeed = 70;

    public float bgMusicVolume = 0.7f;

    public Transform parentWaypointTransf;
    public Transform triggerTransf;

    public bool debugSpline;
    public int splineDebugIndex;

    public bool debug;

    public SplineSelector splineSelector;

    private BezierSpline _spline;

    public InstantiatePrefabAlongSplineRuntime instantiator;
    public SplinePathFollower pathFollower;
    public DistanceNorm distanceGauge;

    public List<WaypointFreeFlight> waypoints;

    public UnityEvent onSetup;
    public UnityEvent onIntro;
    public UnityEvent onFinishedIntro;
    public UnityEvent onWaypointReached;
    public UnityEvent onBeginMission;
    public UnityEvent onCleared;
    public UnityEvent onFinished;
    public UnityEvent onLeftPath;
    public UnityEvent onEngageAutoPilot;

    public ScoreWindow scoreWindow;
    public PenaltyWindow penaltyWindow;

    public AvtMessage msgClearedForLanding;

    private int totalWpts;
    private int currWpts;

    public bool reduceSpeedOverDistance;

    public Easings.Functions easingFunc;

    private int currentScore;

    public static LandingManager Instance
    {
        get
        {
            return instance;
        }
    }

    public static bool IsLandingScene()
    {
        return instance != null;
    }


    public static string GetLandingSceneForAirplane(Airplane airp)
    {
        if (airp.carrierLanding)
        {
            return "LandingCarrier1";
        }
        else
        {
            return "LandingAirport1";
        }
    }

    public static string GetTakeOffSceneForAirplane(Airplane airp)
    {
        if (airp.carrierLanding)
        {
            return "TakeOffCarrier1";
        }
        else
        {
            return "TakeOffAirport1";
        }
    }

    /// <summary>
    /// Keeps one LandingManager: a later instance destroys its own GameObject and leaves the
    /// existing one in place.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    /// <summary>
    /// With debugSpline in the editor, splineDebugIndex picks from the flattened list of all spline
    /// groups; otherwise the spline is chosen at random from the group whose key matches the
    /// mission difficulty.
    /// </summary>
    IEnumerator WaitAndSetup()
    {

        if (Application.isEditor && debugSpline)
        {
            _spline = splineSelector.GetSpline(splineDebugIndex);
        }
        else
        {
            // Get MissionDifficulty
            _spline = splineSelector.GetRandomForKey(GetDifficultyAsString());
        }
                

        SetupWaypoints();
        
        int received = Player.Instance.ReceivedMoneyOnLastMission;
        // The starting bonus is a truncated share of the last mission's money, e.g. 50000 received
        // at 0.3 gives 15000.
        currentScore = (int)(received * this.bonusPercentage);
        if (currentScore == 0)
        {
            currentScore = this.landingBonus;
        }

        // UI and airplane changes wait 0.1 seconds after the waypoints are built.
        yield return new WaitForSeconds(0.1f);

        PlaneManager.Instance.Airplane.ShowLandingGears();
        ScreenInput.Instance.ShowWeaponsBtns(false);
        ScreenInput.Instance.ShowWeaponsSelectionBtns(false);
        ScreenInput.Instance.ShowBoost(false);

        HUD.Instance.HideAllButMoveStats();

        onSetup.Invoke();

        GameController.Instance.HideAndDisableRadarUI(true);

        if (Application.isEditor && skipIntro)
        {
            FinishedIntro();
        }
        else
        {
            PlayIntro();
        }

        if (MusicController.Instance != null)
        {
            MusicController.Instance.SetVolume(bgMusicVolume);
        }
    }



    /// <summary>
    /// Returns "easy" when there is no current mission or the difficulty is not one of the listed
    /// values; EXTREME shares the "hard" spline group.
    /// </summary>
    public string GetDifficultyAsString()
    {
        MissionResult missionResult = Player.Instance.CurrentMission;
        if (missionResult == null)
        {
            return "easy";
        }

        switch (Player.Instance.CurrentMission.difficult)
        {
            case Difficult.EASY:
                return "easy";
            case Difficult.MEDIUM:
                return "medium";
            case Difficult.HARD:
                return "hard";
            case Difficult.EXTREME:
                return "hard";
        }

        return "easy";

    }

    void PlayIntro()
    {
        onIntro.Invoke();
        SetGameplayObjectsActive.Instance.SetActive(false);
    }


    /// <summary>
    /// Gameplay objects are switched back on before the airplane is placed and the path animation
    /// starts.
    /// </summary>
    public virtual void FinishedIntro()
    {
        onFinishedIntro.Invoke();

        GameController.Instance.HideAndDisableRadarUI(true);
        
        SetGameplayObjectsActive.Instance.SetActive(true);
        
        SetAirplaneStartPos();
        StartLandingPath();

        distanceGauge.gameObject.SetActive(true);

        FadeInOut.Instance.fadeIn();

        MoverController.Instance.ReactivateAltitudeMeasurement();
    }


    /// <summary>
    /// Lerp gives airplaneSpeed at an eased value of 1 and airplaneEndSpeed at 0; t is the
    /// remaining distance fraction from WaypointReached.
    /// </summary>
    public void NormSpeed(float t)
    {
        float val = Easings.Interpolate(t, easingFunc);
        MoverController.Instance.SetCruiseSpeed(Mathf.Lerp(airplaneEndSpeed, airplaneSpeed, val));
    }

    /// <summary>
    /// Builds the waypoints along the spline, collects them, and links each one's next toward index
    /// 0, which is the final waypoint.
    /// </summary>
    void SetupWaypoints()
    {
        instantiator.spline = _spline;

        VarHolder varHolder = _spline.GetComponent<VarHolder>();
        // A VarHolder on the spline, if present, overrides how many prefabs the instantiator
        // creates.
        if (varHolder)
        {
            int number  = varHolder.getSingleInt();
            instantiator.totalInstance = number;
        }

        instantiator.InstantiateAll();


        #region Get All Waypoints

        if (getChildTransfs && parentWaypointTransf)
        {
            foreach (Transform child in parentWaypointTransf)
            {
                WaypointFreeFlight wpt = child.GetComponent<WaypointFreeFlight>();
                if (wpt)
                {
                    if (invertOrder)
                    {
                        waypoints.Insert(0, wpt);
                    }
                    else
                    {
                        waypoints.Add(wpt);
                    }
                    
                    // Collected waypoints start hidden, so PathAnim and WaypointReached can reveal
                    // them step by step.
                    child.gameObject.SetActive(false);
                }
            }   
        }
        #endregion

        // With one waypoint or none, no chain and no listeners are set up.
        if (waypoints == null || waypoints.Count <= 1)
        {
            return;
        }
                
       

        #region First we do the chain
        // Both branches give the same result: each waypoint's next is the one at the index below
        // it.
        if (invertOrder)
        {
            for (int i = (waypoints.Count - 1); i > 0; i--)
            {
                waypoints[i].next = waypoints[i - 1];
            }
        }
        else
        {
            for (int i = 0; i < (waypoints.Count - 1); i++)
            {
                waypoints[i + 1].next = waypoints[i];
            }
        }

        #endregion


        #region Now we set the events 
        // Every waypoint except index 0 advances the path; index 0 ends the landing.
        for (int i = 1; i < waypoints.Count; i++)
        {
            waypoints[i].reachedWaypoint.AddListener(WaypointReached);
        }

        waypoints[0].reachedWaypoint.AddListener(ReachedFinalWaypoint);
        #endregion

    }


    /// <summary>
    /// The last waypoint in the list is the first one flown; the trigger is placed 200 units behind
    /// it, facing the same way.
    /// </summary>
    void StartLandingPath()
    {
        totalWpts = waypoints.Count;

        Transform airstripTransf = waypoints[totalWpts - 1].transform;

        triggerTransf.position = airstripTransf.position + airstripTransf.forward * - 200;
        triggerTransf.rotation = airstripTransf.rotation;

        StartCoroutine("PathAnim");

    }

    public virtual void SetupAndStart()
    {
        FadeInOut.Instance.fadeIn();
        StartCoroutine("WaitAndSetup");
    }



    /// <summary>
    /// Reveals the path up to activeWpts ahead of next. Example: with activeWpts 10 and next at
    /// index 20, waypoint 11 is activated and RecheckPath then turns on 10 through 20.
    /// </summary>
    public void WaypointReached(WaypointFreeFlight wpt)
    {
        wpt.Deactivate();

        onWaypointReached.Invoke();

        WaypointFreeFlight next = wpt.next;

        currWpts++;

        if (next != null)
        {
            SetTriggerPositionRelativeTo(wpt.transform);

            int start = waypoints.IndexOf(next);
            int end = start - activeWpts + 1;

            // Near the end of the path the window is clamped to index 0.
            end = end > 0 ? end : 0;

            waypoints[end].Activate();

            RecheckPath(start - activeWpts, start, true);
        }
        else
        {
            Debug.Log("Dont have next");
        }

        // The fraction of waypoints still ahead: after 5 of 20 it is 0.75, which feeds both the
        // gauge and the speed easing.
        float val = 1 - ((float)currWpts/(float)waypoints.Count);

        distanceGauge.SetDistanceNorm(val); 

        if (reduceSpeedOverDistance)
        {
            NormSpeed(val);
        }

    }


    /// <summary>
    /// The reachedFinal flag keeps the final waypoint from ending the run a second time.
    /// </summary>
    public void ReachedFinalWaypoint(WaypointFreeFlight wpt)
    {
        if (reachedFinal)
        {
            return;
        }
        wpt.Deactivate();

        Debug.Log("Reached Final Waypoint");
        ReachedFinal();
    }

    /// <summary>
    /// Turns GameObjects on or off only when their hierarchy state differs; a negative start index
    /// is clamped to 0.
    /// </summary>
    void RecheckPath(int startIndex, int endIndex, bool activate)
    {
        int min = startIndex < 0 ? 0 : startIndex;
        int max = endIndex >= waypoints.Count ? waypoints.Count - 1 : endIndex;

        for (int i = min; i <= endIndex;i++)
        {
            GameObject go = waypoints[i].gameObject;
            if (go.activeInHierarchy != activate)
            {
                go.SetActive(activate);
            }
        }

    }

   
    /// <summary>
    /// Ends the run: sets the flag that blocks later penalties, shows the bonus with Finish as the
    /// window's callback, and adds the bonus to the player's score.
    /// </summary>
    public void ReachedFinal()
    {
        reachedFinal = true;

        onCleared.Invoke();
        if (FollowAirplane.Instance)
        {
            FollowAirplane.Instance.Reset();
        }

        SetGameplayObjectsActive.Instance.SetActive(false);

        scoreWindow.Show(Localization.GlobalStr("LANDING_SUCCESS"), "Bonus:", GetFinalBonusAsStr(), Finish);

        Player.Instance.AddScore(GetCurrentScore());

    }

    public string GetFinalBonusAsStr()
    {
        // "N2" formats with group separators and two decimals, e.g. 15000 becomes "$15,000.00".
        return "$" + GetCurrentScore().ToString("N2");
    }

    public int GetCurrentScore()
    {
        return currentScore > 0? currentScore : 0;
    }

    public virtual void Finish()
    {
        onFinished.Invoke();
        GameController.Instance.GoToMissionScreen();
    }

    /// <summary>
    /// Puts the run back at the start: hides every waypoint, resets the airplane with brief
    /// invincibility, restores full cruise speed and replays the path animation and full gauge.
    /// </summary>
    public virtual void Reset()
    {
        FadeInOut.Instance.fadeIn();
        for (int i = 0; i < waypoints.Count; i++)
        {
            waypoints[i].Deactivate();
        }

        AirplaneMotion am = AirplaneMotion.Instance;
        am.Reset();
        am.SetTemporalyInvencibility(1);
               
        MoverController.Instance.SetCruiseSpeed(airplaneSpeed);
        MoverController.Instance.ReactivateAltitudeMeasurement();

        StartLandingPath();
        HUD.Instance.HideAllButMoveStats();

        currWpts = 0;
        distanceGauge.SetDistanceNorm(1);
    }

    void SetTriggerPositionRelativeTo(Transform transf)
    {
        triggerTransf.position = transf.position + transf.forward * 200;
        triggerTransf.rotation = transf.rotation;
    }

    /// <summary>
    /// Ignored once the run is finished or the autopilot is flying; otherwise resets first and then
    /// charges the penalty.
    /// </summary>
    public void AirplaneLeftArea()
    {
        if (reachedFinal || autoPilotEngaged)
        {
            return;
        }
        Debug.Log("Player left area");
        Reset();    
        ApplyPenalty();
    }

    public void AirplaneExploded()
    {
        if (reachedFinal || autoPilotEngaged)
        {
            return;
        }

        // The reset runs 2 seconds later by method name; the finished and autopilot checks are
        // made only at this call.
        Invoke("ResetExplodedAirplane", 2f);
    }

    void ResetExplodedAirplane()
    {
        Reset();
        ApplyPenalty();
    }


    /// <summary>
    /// The window shows the bonus before the deduction; the bonus then drops by penalty and stops
    /// at 0, e.g. 15000 becomes 5000, then 0.
    /// </summary>
    void ApplyPenalty()
    {
        onLeftPath.Invoke();

        penaltyWindow.Show(GetCurrentScore(), penalty);
        currentScore = GetCurrentScore() - this.penalty;
        currentScore = currentScore < 0 ? 0 : currentScore;

    }

    void SetAirplaneStartPos()
    {
        if (waypoints == null || waypoints.Count == 0)
        {
            return;
        }
        
        // The airplane starts 600 units behind the first waypoint flown, facing along its forward
        // axis, and this transform is stored with MoverController.
        Transform waypointBefore = waypoints[waypoints.Count - 1].transform;
        Transform airplaneTransf = MoverController.Instance.transform;

        airplaneTransf.position = waypointBefore.position + (waypointBefore.forward * -600);
        Debug.Log("Position: " + airplaneTransf.position);
        airplaneTransf.rotation = Quaternion.LookRotation(waypointBefore.forward);
        MoverController.Instance.StoreStartTransf();
        MoverController.Instance.SetCruiseSpeed(airplaneSpeed);

    }

    /// <summary>
    /// After 0.5 seconds, reveals waypoints from the end of the list backward, one every 0.05
    /// seconds, up to activeWpts or the total. With 30 waypoints and 10 active, indices 29 down to
    /// 20 are shown.
    /// </summary>
    IEnumerator PathAnim()
    {
        float waitToStart = 0.5f;
        float interval = 0.05f;

        yield return new WaitForSeconds(waitToStart);

        
        for (int i = 1; i <= activeWpts && i <= totalWpts; i++)
        {
            waypoints[totalWpts - i].gameObject.SetActive(true);
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Hands control to the path follower: player movement and input are switched off, the
    /// waypoints are hidden, and the follower moves the plane along the spline, sending direction
    /// and progress to the plane and gauge and calling ReachedFinal at the end.
    /// </summary>
    public void EngageAutoPilot()
    {
        onEngageAutoPilot.Invoke();

        GameObject planeGo = MoverController.Instance.gameObject;

        MoverController.Instance.enabled = false;
        MoverController.Instance.IsStart = false;
                
        ScreenInput.Instance.ShowJoystick(false);
        ScreenInput.Instance.ShowCamera(false);

        parentWaypointTransf.gameObject.SetActive(false);

        // The flight takes length divided by speed, e.g. a length of 3000 at speed 150 gives 20.
        float totalTime = GetPathDistance() / airplaneSpeed;
        
        pathFollower.sendDirEvent = true;
        pathFollower.onDir.AddListener(AirplaneMotion.Instance.SetRotationForDir);
        
        pathFollower.onNorm.AddListener(distanceGauge.SetDistanceNorm);
        pathFollower.Begin(totalTime, _spline, planeGo.transform, true);
        pathFollower.onFinished.AddListener(ReachedFinal);

        // This flag makes AirplaneLeftArea and AirplaneExploded do nothing from here on.
        autoPilotEngaged = true;
        FollowAirplane.Instance.Reset();
        FadeInOut.Instance.fadeIn();

    }

    /// <summary>
    /// Returns 0 when fewer than two waypoints exist; otherwise returns the spline length, whatever
    /// the waypoint count.
    /// </summary>
    public float GetPathDistance()
    {
        if (waypoints == null || waypoints.Count < 2)
        {
            return 0;
        }

        return _spline.GetLength(6);
    }
}
