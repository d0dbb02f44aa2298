/// <summary>
/// The mission being flown and how it ended, kept by Player from NewMission on.
/// </summary>
public class MissionResult {
	public string name;
	public Difficult difficult;
	public string airplaneName;
	public string achievementID;

	public bool success;
	public bool freeFlight;
	public bool lostAirplane;
	public bool failedToDefendTarget;

	public int rank;
	public int money;
	public float time;

	public MissionResult (string name, Difficult difficult, string airplaneName, string achievementID) {
		this.name = name;
		this.difficult = difficult;
		this.airplaneName = airplaneName;
		this.achievementID = achievementID;
	}

	/// <summary>The steering the mission was flown with.</summary>
	public string GetcontrolTypeName () {
		return StateKeeper.Instance.MMControl.ToString ();
	}
}
