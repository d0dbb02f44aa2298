using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The physics-step twin of NormProgressTime: a normalized progress from 0 to 1 (or 1 to 0 when
/// begun reversed) over <c>time</c> seconds of scaled time, advanced in FixedUpdate. Each step it
/// raises onChanged with the progress; reaching 1 raises onReachedOne. Disabling the component
/// freezes it.
/// </summary>
public class NormProgressFixedTime : MonoBehaviour {

	/// <summary>Duration in seconds of a full run.</summary>
	public float time = 1f;

	public FloatEvent onChanged;
	public UnityEvent onReachedOne;

	float progress;
	bool reversed;
	bool running;

	/// <summary>
	/// Creates the events when added from code (AddComponent); events set in the inspector are kept.
	/// </summary>
	public void SetupEvents() {
		if (onChanged == null)
			onChanged = new FloatEvent();
		if (onReachedOne == null)
			onReachedOne = new UnityEvent();
	}

	/// <summary>
	/// Starts a run from 0 towards 1, or from 1 towards 0 when reversed, and enables the component.
	/// </summary>
	public void Begin(bool reverse) {
		SetupEvents();
		reversed = reverse;
		progress = reverse ? 1f : 0f;
		running = true;
		enabled = true;
		onChanged.Invoke(progress);
	}

	void FixedUpdate() {
		if (!running)
			return;

		float delta = time > 0f ? Time.fixedDeltaTime / time : 1f;
		progress = Mathf.Clamp01(progress + (reversed ? -delta : delta));
		onChanged.Invoke(progress);

		if (!reversed && progress >= 1f) {
			running = false;
			onReachedOne.Invoke();
		} else if (reversed && progress <= 0f) {
			running = false;
		}
	}
}
