using UnityEngine;

/// <summary>
/// Time formatting for the mission times.
/// </summary>
public static class Timer {

	/// <summary>Seconds as minutes:seconds.hundredths, e.g. 75.5 gives "01:15.50".</summary>
	public static string FormatFloatTime (float seconds) {
		int hundredths = Mathf.RoundToInt (seconds * 100f);
		return string.Format ("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}
}
