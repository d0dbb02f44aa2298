using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs a normalized progress from 0 to 1 (or from 1 to 0 when begun reversed) over <c>time</c>
/// seconds of unscaled time, so it keeps running while Time.timeScale is 0 (PauseTime drives the
/// time scale with it). Each frame it raises onChanged with the progress; reaching 1 raises
/// onReachedOne.
/// </summary>
public class NormProgressTime : MonoBehaviour {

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

	protected virtual void Update() {
		Step(Time.unscaledDeltaTime);
	}

	protected void Step(float deltaTime) {
		if (!running)
			return;
		float delta = time > 0f ? deltaTime / time : 1f;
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
