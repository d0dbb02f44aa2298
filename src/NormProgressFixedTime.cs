/// <summary>
/// The physics-step twin of NormProgressTime: the same progress over <c>time</c> seconds of scaled
/// time, advanced in FixedUpdate. Disabling the component freezes it.
/// </summary>
public class NormProgressFixedTime : NormProgressTime {

	protected override void Update() {
	}

	void FixedUpdate() {
		Step(UnityEngine.Time.fixedDeltaTime);
	}
}
