using UnityEngine;

/// <summary>
/// The cockpit view of an airplane (Airplane.cockpit). FollowAirplane hands it the cockpit camera
/// (SetCam), which is seated at this object, and switches the instrument panel camera on and off
/// (ActivatePanel).
/// </summary>
public class Cockpit : MonoBehaviour {

	/// <summary>The camera that draws the instrument panel over the cockpit view.</summary>
	public Camera panelCam;

	/// <summary>Local offset the cockpit camera moves by at full boost (see AirplaneCamera).</summary>
	public Vector3 fovAdjust;

	/// <summary>
	/// Seats the camera at the cockpit: parented to this object at its origin, facing forward.
	/// </summary>
	public void SetCam(Camera cam) {
		Transform camTransf = cam.transform;
		camTransf.parent = transform;
		camTransf.localPosition = Vector3.zero;
		camTransf.localRotation = Quaternion.identity;
	}

	public void ActivatePanel(bool active) {
		if (panelCam == null)
			return;
		panelCam.gameObject.SetActive(active);
		panelCam.enabled = active;
	}
}
