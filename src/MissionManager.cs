/*
 * Scene singleton that holds the loaded mission list and the mission being played. Awake keeps the
 * first instance and destroys the objects of any later ones. It then loads either the current
 * campaign's missions or all missions from the content controller, takes the current mission from
 * a child if none is assigned, and localizes it. The other methods pass gameplay events on to the
 * current mission, Player or GameController, so they need a current mission to exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {
	
	public Mission CurrentMission{
		get {return currentMission;}
	}
	
	private static MissionManager instance;
	public static MissionManager Instance{
		get {return instance;}
	}

	protected float startTime;
	public float StartTime{
		get {return startTime;}
	}
	
    public GameContentController contentController;
    public bool loadCampaignOnly;
	
	[HideInInspector]
	public List<Mission> missions; 
	
	[HideInInspector]
	public int missionIndex; 
	
	public Mission currentMission;
	
	/// <summary>
	/// Loading happens only when a contentController is assigned. Without one, missions keeps
	/// whatever it already holds.
	/// </summary>
	void Awake(){
		if(instance != null){
			Destroy(gameObject);
			return;
		}
		instance = this;
		if (contentController != null) {
            if (loadCampaignOnly) {
                LoadCampaign();
            } else {
                LoadAllMissions();
            }
		}
		if(currentMission == null){
			currentMission = GetComponentInChildren<Mission>();
		}
        if (currentMission != null) {
            currentMission.LocalizeStrings();
        }
	}
	
	private void LoadCampaign(){
		string campName = Player.Instance.CurrentCampaignID;
		missions = contentController.GetMissionsFromCampaign(campName);
	}
    private void LoadAllMissions() {
        missions = contentController.GetAllMissions();
    }
	
	/// <summary>
	/// Recording Time.time lets callers measure elapsed mission time through StartTime.
	/// </summary>
	public void StartMission(){
		startTime = Time.time;
		currentMission.StartMission ();
	}

	public void EnemyKilled(){
		currentMission.EnemyKilled ();
	}
	
	/// <summary>
	/// The failure is recorded on the player before GameController is told that the mission failed.
	/// </summary>
	public void DeffTargetDestr(){
		Player.Instance.FailedToDefendTarget ();
		GameController.Instance.MissionFailed ();
	}

	public Mission GetNextMission(){

		// Returns null when the next mission ID is not in the loaded list.
		return GetMissionByID (Player.Instance.NextMissionID);
	}

	/// <summary>
	/// Linear search that returns the first mission with a matching ID, or null when none matches.
	/// </summary>
	public Mission GetMissionByID(int id){
        for (int index = 0; index < missions.Count; index++) {
            int mid = missions [index].missionID;
            if (mid == id) {
                return missions [index];
            }
        }
        return null;
      }

	public string[] GetTips(){
        Campaign cp = contentController.GetCampaign(Player.Instance.CurrentCampaignID);
		return cp.GetTips ();
	}
	
	/// <summary>
	/// PathFollower sends this message when an object tagged DefendTarget reaches its last
	/// waypoint. Only a SURVIVING mission then shows its success message and completes.
	/// </summary>
	public void FollowerArrived(){
		if (currentMission.type == MissionType.SURVIVING) {
			SuccessMessage();
			GameController.Instance.MissionCompleted();
		}
	}


	public void ActivatedEnemy(GameObject enm){
		currentMission.EnemyActivated (enm);
	}

	public void EnemyInstatiated(){
		currentMission.EnemyInstatiated();
	}

	public void SuccessMessage() {
		currentMission.SuccessMessage ();
	}

}
