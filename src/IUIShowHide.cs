using UnityEngine;

/// <summary>
/// A UI element that can be shown and hidden, such as the loading canvas's panel.
/// </summary>
public abstract class IUIShowHide : MonoBehaviour {
	public abstract void Show ();
	public abstract void Hide ();
}
