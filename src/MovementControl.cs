using UnityEngine;

/// <summary>
/// The same steering values as MovementManagerControls under the name GameInput uses, so
/// StateKeeper.MMControl can be matched against either name.
/// </summary>
public static class MovementControl {
	public const MovementManagerControls Accelerometer = MovementManagerControls.Accelerometer;
	public const MovementManagerControls TouchPad = MovementManagerControls.TouchPad;
	public const MovementManagerControls GamePad = MovementManagerControls.GamePad;
}
