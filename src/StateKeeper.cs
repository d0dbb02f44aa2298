using UnityEngine;

/// <summary>
/// The game's settings, shared by every scene. The saved ones read and write PlayerPrefs, so a
/// change is kept once PlayerPrefs are saved (by Save, or when the game quits).
/// </summary>
public class StateKeeper {

	public enum gameMode {
		CAMPAIGN
	}

	private static StateKeeper instance;

	public static StateKeeper Instance {
		get { return instance ?? (instance = new StateKeeper ()); }
	}

	/// <summary>The scene that holds the TitleScreen.</summary>
	public string TitleScreenName = "TitleScreen";
	public gameMode GameMode = gameMode.CAMPAIGN;
	/// <summary>Frames run almost frozen behind the black screen after a scene loads.</summary>
	public int waitFramesToUnscale = 3;

	/// <summary>Id (and hangar slot) of the airplane every player owns.</summary>
	public int freeAirplane = 0;
	public bool CheatMissions = false;
	public bool isOnTutorial;
	public bool calibAccelThisSession;

	/// <summary>The steering the player chose: accelerometer, touch pad or gamepad.</summary>
	public MovementManagerControls MMControl {
		get { return (MovementManagerControls)PlayerPrefs.GetInt ("control", (int)default (MovementManagerControls)); }
		set { PlayerPrefs.SetInt ("control", (int)value); }
	}

	/// <summary>Shadows only where DetectQuality measured high quality.</summary>
	public bool useLight {
		get { return PlayerPrefs.GetInt ("Quality", -1) == 1; }
	}

	/// <summary>Clouds and fog except where DetectQuality measured low quality.</summary>
	public bool UseClouds {
		get { return PlayerPrefs.GetInt ("Quality", -1) != 0; }
	}

	public bool landing {
		get { return PlayerPrefs.GetInt ("landing", 0) == 1; }
		set { PlayerPrefs.SetInt ("landing", value ? 1 : 0); }
	}

	public int currentCam {
		get { return PlayerPrefs.GetInt ("currentCam", 0); }
		set { PlayerPrefs.SetInt ("currentCam", value); }
	}

	public int currentMusic {
		get { return PlayerPrefs.GetInt ("currentMusic", 0); }
		set { PlayerPrefs.SetInt ("currentMusic", value); }
	}

	public string lang {
		get { return PlayerPrefs.GetString ("lang", "en-US"); }
		set { PlayerPrefs.SetString ("lang", value); }
	}

	public float Sensitivity {
		get { return PlayerPrefs.GetFloat ("sensitivity", 1f); }
		set { PlayerPrefs.SetFloat ("sensitivity", value); }
	}

	public void Save () {
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// The flat-water fix is for devices that DetectQuality measured as low quality.
	/// </summary>
	public bool UsePixelatedTextureFix () {
		return PlayerPrefs.GetInt ("Quality", -1) == 0;
	}
}
