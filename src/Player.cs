using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's profile and progress. The saved values read and write PlayerPrefs under keys that
/// start with the player's id (for example "0mcomp3" flags that the unlock message of mission 3
/// was shown, as NewContentText's reset shows); Save writes them to disk. The mission being flown
/// and the ammo taken on board are kept for the session only.
/// </summary>
public class Player {

	private static Player instance;

	public static Player Instance {
		get { return instance ?? (instance = new Player ()); }
	}

	static readonly string[] profileKeys = { "airplane", "slot", "score", "campaign", "nextmission", "lastmoney", "mcount", "played" };
	static readonly string[] missionKeys = { "mdone", "mrank", "mtime", "mskip" };

	public int Id = 0;

	/// <summary>The mission being flown; both names are used.</summary>
	public MissionResult currentMission;
	public MissionResult CurrentMission {
		get { return currentMission; }
	}

	/// <summary>The mission chosen on the mission screen.</summary>
	public Mission SelectedMission;

	/// <summary>The ammo taken on board at take-off; what is left is written back at the end.</summary>
	public List<CAmmoContainer> ammo = new List<CAmmoContainer> ();

	string Key (string name) {
		return Id + name;
	}

	public int AirplaneID {
		get { return PlayerPrefs.GetInt (Key ("airplane"), 0); }
		set { PlayerPrefs.SetInt (Key ("airplane"), value); }
	}

	public int SlotIndex {
		get { return PlayerPrefs.GetInt (Key ("slot"), 0); }
		set { PlayerPrefs.SetInt (Key ("slot"), value); }
	}

	public int score {
		get { return PlayerPrefs.GetInt (Key ("score"), 0); }
		set { PlayerPrefs.SetInt (Key ("score"), value); }
	}

	public string CurrentCampaignID {
		get { return PlayerPrefs.GetString (Key ("campaign"), string.Empty); }
		set { PlayerPrefs.SetString (Key ("campaign"), value); }
	}

	public int NextMissionID {
		get { return PlayerPrefs.GetInt (Key ("nextmission"), 0); }
		set { PlayerPrefs.SetInt (Key ("nextmission"), value); }
	}

	public int ReceivedMoneyOnLastMission {
		get { return PlayerPrefs.GetInt (Key ("lastmoney"), 0); }
		private set { PlayerPrefs.SetInt (Key ("lastmoney"), value); }
	}

	public int MissionsCompleted {
		get { return PlayerPrefs.GetInt (Key ("mcount"), 0); }
		private set { PlayerPrefs.SetInt (Key ("mcount"), value); }
	}

	public void Save () {
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Forgets the profile: its values go back to a new player's.
	/// </summary>
	public void DeletePlayer () {
		foreach (int id in PlayedMissions ()) {
			foreach (string name in missionKeys) {
				PlayerPrefs.DeleteKey (Key (name + id));
			}
		}
		foreach (int mode in System.Enum.GetValues (typeof (StateKeeper.gameMode))) {
			PlayerPrefs.DeleteKey (Key ("lastmission" + mode));
		}
		foreach (string name in profileKeys) {
			PlayerPrefs.DeleteKey (Key (name));
		}
		PlayerPrefs.Save ();
	}

	public void AddScore (int points) {
		score += points;
	}

	public bool IsMissionCompleted (int missionID) {
		return PlayerPrefs.GetInt (Key ("mdone" + missionID), 0) == 1;
	}

	public int MissionRank (int missionID) {
		return PlayerPrefs.GetInt (Key ("mrank" + missionID), 0);
	}

	public float GetMissionTime (int missionID) {
		return PlayerPrefs.GetFloat (Key ("mtime" + missionID), 0f);
	}

	/// <summary>The ids of the missions with saved progress.</summary>
	List<int> PlayedMissions () {
		var ids = new List<int> ();
		foreach (string id in PlayerPrefs.GetString (Key ("played"), string.Empty).Split (',')) {
			int value;
			if (int.TryParse (id, out value)) {
				ids.Add (value);
			}
		}
		return ids;
	}

	void MarkPlayed (int missionID) {
		List<int> ids = PlayedMissions ();
		if (!ids.Contains (missionID)) {
			ids.Add (missionID);
			PlayerPrefs.SetString (Key ("played"), string.Join (",", ids.ConvertAll (i => i.ToString ()).ToArray ()));
		}
	}

	public bool IsMissionSkipped (int missionID) {
		return PlayerPrefs.GetInt (Key ("mskip" + missionID), 0) == 1;
	}

	/// <summary>The mission is chosen: the next mission to fly, and the last one of its game mode.</summary>
	public void SetNextMission (Mission mission) {
		SelectedMission = mission;
		NextMissionID = mission.missionID;
		PlayerPrefs.SetInt (Key ("lastmission" + (int)StateKeeper.Instance.GameMode), mission.missionID);
	}

	/// <summary>The id of the last mission chosen in that game mode, or -1.</summary>
	public int LastMissionIdByGameMode (StateKeeper.gameMode mode) {
		return PlayerPrefs.GetInt (Key ("lastmission" + (int)mode), -1);
	}

	public void NewMission (string name, Difficult difficult, string airplaneName, string achievementID) {
		currentMission = new MissionResult (name, difficult, airplaneName, achievementID);
	}

	/// <summary>
	/// Records the mission's result: its money always, and for a success the completion, the best
	/// rank and the best time of the mission chosen.
	/// </summary>
	public void AddMissionResult (int rank, int money, float time) {
		currentMission.rank = rank;
		currentMission.money = money;
		currentMission.time = time;
		ReceivedMoneyOnLastMission = money;
		AddScore (money);
		if (currentMission.success) {
			int id = NextMissionID;
			MarkPlayed (id);
			if (!IsMissionCompleted (id)) {
				PlayerPrefs.SetInt (Key ("mdone" + id), 1);
				MissionsCompleted++;
			}
			PlayerPrefs.SetInt (Key ("mrank" + id), Mathf.Max (rank, MissionRank (id)));
			PlayerPrefs.SetFloat (Key ("mtime" + id), Mathf.Max (time, GetMissionTime (id)));
		}
		Save ();
	}

	/// <summary>The mission chosen is skipped: missions that need it count it as passed.</summary>
	public void SkippedMission () {
		MarkPlayed (NextMissionID);
		PlayerPrefs.SetInt (Key ("mskip" + NextMissionID), 1);
		Save ();
	}

	public void FailedToDefendTarget () {
		currentMission.failedToDefendTarget = true;
	}

	/// <summary>Leaving a free flight keeps the missiles left for the next take-off.</summary>
	public void RemainingMissiles () {
		GameController.Instance.SetPlayerAmmo ();
	}

	/// <summary>Whether the unlock message of that airplane was shown; it counts as shown from now on.</summary>
	public bool NewAirplaneMsgPlayer (int airplaneID) {
		return CheckAndMark (Key ("airpdisp" + airplaneID));
	}

	/// <summary>Whether the unlock message of that mission was shown; it counts as shown from now on.</summary>
	public bool NewMissionMsgPlayed (int missionID) {
		return CheckAndMark (Key ("mcomp" + missionID));
	}

	public bool CheckNewMissionMsgPlayer (int missionID) {
		return PlayerPrefs.GetInt (Key ("mcomp" + missionID), 0) == 1;
	}

	bool CheckAndMark (string key) {
		bool shown = PlayerPrefs.GetInt (key, 0) == 1;
		PlayerPrefs.SetInt (key, 1);
		return shown;
	}
}
