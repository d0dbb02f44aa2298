using UnityEngine;

/// <summary>
/// The player's profile and progress. The saved values read and write PlayerPrefs under keys that
/// start with the player's id (for example "0mcomp3" flags that the unlock message of mission 3
/// was shown); Save writes them to disk.
/// </summary>
public class Player {

	private static Player instance;

	public static Player Instance {
		get { return instance ?? (instance = new Player ()); }
	}

	static readonly string[] profileKeys = { "airplane", "slot", "score", "campaign", "nextmission" };

	public int Id = 0;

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

	public void Save () {
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Forgets the profile: its values go back to a new player's.
	/// </summary>
	public void DeletePlayer () {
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
}
