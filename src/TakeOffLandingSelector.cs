/*
 * Binds a UI toggle to the landing flag in StateKeeper, loading it at start and writing later
 * changes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeOffLandingSelector : MonoBehaviour {

	public Toggle tglBtn;

	bool starting;

	// Use this for initialization
	void Start () {
		if (tglBtn == null) {
			return;
		}
		// starting makes SetManualTakeOffLanding ignore the change event raised when isOn is
		// loaded here.
		starting = true;
		tglBtn.isOn = StateKeeper.Instance.landing;
		starting = false;
	}

	public void SetManualTakeOffLanding(bool val){
		if (starting) {
			return;
		}

		StateKeeper.Instance.landing = val;
	}
}
