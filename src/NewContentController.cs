/*
 * Finds newly unlocked airplanes and missions and presents them one after another. ContentUnlocked
 * rebuilds both queues. ShowNewContent then shows each airplane, then each mission, with each
 * window's close callback showing the next item. After the last item it calls the caller's
 * callback. The singleton is created lazily from a Resources prefab and initialized once.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewContentController: MonoBehaviour {

    public GameContentController contentController;

    List<Mission> missions;
    List<Mission> missionsUnlocked;
    List<int> airplanesUnlocked;

    public NewMission missionWindow;
    public NewAirplane airplaneWindow;

    NewContentWindow.WindowAction callback;

    PlaneManager planeManager;

    static NewContentController instance;
    /// <summary>
    /// First access instantiates the prefab and runs OnStart, which prepares both windows and
    /// caches the mission list. Later accesses return the same instance.
    /// </summary>
    public static NewContentController Instance{
        get{ 
            if (instance == null){
                GameObject go = Instantiate(Resources.Load("NewContentController", typeof(GameObject))) as GameObject;
                instance = go.GetComponent<NewContentController>();
                instance.OnStart();
            }
            return instance;
        }
    }
    void OnStart()
    {
        missionWindow.OnStart();
        airplaneWindow.OnStart();
        planeManager = PlaneManager.Instance;
        missions = contentController.GetAllMissions();
    }

    /// <summary>
    /// Must run before ShowNewContent, which reads the queues built here and throws if the airplane
    /// queue was never created.
    /// </summary>
    public bool ContentUnlocked()
    {
        CheckMissionsUnlocked();
        CheckAirplaneUnlocked();

        bool newMission = missionsUnlocked != null && missionsUnlocked.Count > 0;
        bool newAirplane = airplanesUnlocked != null && airplanesUnlocked.Count > 0;

        return newAirplane || newMission;
    }

    public void ShowNewContent(NewContentWindow.WindowAction call)
    {
        callback = call;
        ShowNextAirplane();
    }

    public void ShowAirplane(Airplane airp, NewContentWindow.WindowAction call)
    {
        airplaneWindow.Show(call, airp);
    }

    void FinishedShowingMission()
    {
        if(callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// After the last airplane, shows missions if any are queued; otherwise it ends the sequence
    /// with the stored callback.
    /// </summary>
    void FinishedShowingAirplane()
    {
        if(missionsUnlocked != null && missionsUnlocked.Count > 0)
        {
            ShowNextMission();
        }
        else if(callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Shows the head of the queue, which must not be empty. With three queued: A is shown and
    /// removed, A's close shows B and removes it, B's close shows C and clears the queue. C's close
    /// then calls FinishedShowingMission.
    /// </summary>
    public void ShowNextMission()
    {
        if(missionsUnlocked.Count > 1)
        {
            missionWindow.Show(ShowNextMission, missionsUnlocked[0]);
            missionsUnlocked.RemoveAt(0);
        }else{
            missionWindow.Show(FinishedShowingMission, missionsUnlocked[0]);
            missionsUnlocked.Clear();
        }
    }

    public void ShowNextAirplane()
    {
        Debug.Log(" unlocked: " + airplanesUnlocked.Count);
        if (airplanesUnlocked == null || airplanesUnlocked.Count == 0)
        {
            FinishedShowingAirplane();
            return;
        }
        // The queue holds PlaneManager indices, not IDs; the plane component is instantiated here
        // for the window.
        Airplane airp = planeManager.InstantiateCompByIndex(airplanesUnlocked[0]);
        if(airplanesUnlocked.Count > 1)
        {
            airplaneWindow.Show(ShowNextAirplane, airp);
            airplanesUnlocked.RemoveAt(0);
        }else{
            airplaneWindow.Show(FinishedShowingAirplane, airp);
            airplanesUnlocked.Clear();
        }
    }

    public List<int> CheckAirplaneUnlocked()
    {
        airplanesUnlocked = new List<int>();
        int id;
        // Starts at index 1, so the plane at index 0 is never queued. A plane qualifies when its
        // requisites are met and NewAirplaneMsgPlayer returns false for its ID.
        for(int i = 1; i < PlaneManager.Instance.Airplanes.Count; i++)
        {
            if (PlaneManager.Instance.CheckRequisitesNoNull(i))
            {
                id = PlaneManager.Instance.GetID(i);
                if(!Player.Instance.NewAirplaneMsgPlayer( id))
                {
                    airplanesUnlocked.Add(i);
                }
            }
        }
        return airplanesUnlocked;
    }

    public List<Mission> CheckMissionsUnlocked()
    {
        // Returns null and leaves any earlier missionsUnlocked untouched. ContentUnlocked treats
        // null the same as an empty list.
        if(missions == null || missions.Count == 0)
        {
            Debug.Log("Empty missions");
            return null;   
        }
        missionsUnlocked = new List<Mission>();
        bool passed;
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].extraMission)
            {
                passed = CheckExtraMission(missions[i]);
            }else{
                passed = CheckMissionPass(missions[i]);
            }
            // Extra missions must pass the rank test, others only need every prerequisite
            // completed. In both cases, a mission is skipped if NewMissionMsgPlayed returns true
            // for it.
            if (passed && !Player.Instance.NewMissionMsgPlayed(missions[i].missionID))
            {
                missionsUnlocked.Add(missions[i]);
            }
        }
        return missionsUnlocked;
    }

    bool CheckMissionPass(Mission mission)
    {
        // A mission with no prerequisites never passes this check.
        if( mission.PreRequisite == null || mission.PreRequisite.Count==0 )
        {
            return false;
        }else{
            // b starts true and is ANDed with each prerequisite's completion, so one unfinished
            // prerequisite makes the result false.
            bool b = true;
            for(int i = 0; i < mission.PreRequisite.Count; i++)
            {
                b = b && Player.Instance.IsMissionCompleted( mission.PreRequisite[i] );
            }
            return b;
        }
    }

    /// <summary>
    /// Requires every prerequisite completed, then needs the mean of their ranks to be exactly 4.
    /// Ranks 4, 4, 4 give 12 / 3 = 4 and pass; ranks 4, 4, 3 give about 3.67 and fail.
    /// </summary>
    bool CheckExtraMission(Mission mission)
    {
        float sum = 0;
        Player player = Player.Instance;
        if (!CheckMissionPass(mission))
        {
            return false;
        }
        for(int i = 0; i < mission.PreRequisite.Count; i++)
        {
            sum += player.MissionRank(mission.PreRequisite[i]);
        }
        float ratio = sum / mission.PreRequisite.Count;
        Debug.Log("Score ratio: " + ratio);
        return ratio == 4f;
    }
}
