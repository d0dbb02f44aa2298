using UnityEngine;

/// <summary>
/// Whether the player is new to the game. A player is on the first run until the tutorial has been
/// skipped (PlayerSkipedTutorial, saved in PlayerPrefs "tutorial_skipped") or a mission has been
/// completed.
/// </summary>
public static class IngameTutorial {

	const string SkippedKey = "tutorial_skipped";

	public static bool IsPlayerFirstTime() {
		if (PlayerPrefs.GetInt(SkippedKey, 0) == 1)
			return false;
		return Player.Instance.MissionsCompleted == 0;
	}

	public static void PlayerSkipedTutorial() {
		PlayerPrefs.SetInt(SkippedKey, 1);
		PlayerPrefs.Save();
	}
}
