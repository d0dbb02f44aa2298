using UnityEngine;

/// <summary>
/// The steering the player chose, saved as an int in PlayerPrefs "control" by StateKeeper.MMControl
/// (0 accelerometer, the default; 1 touch pad; 2 gamepad).
/// </summary>
public enum MovementManagerControls {
	Accelerometer,
	TouchPad,
	GamePad
}
