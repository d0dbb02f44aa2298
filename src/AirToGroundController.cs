/*
 * Adds a follow camera to the base missile, with only one such camera shown across these missiles
 * and bombs at a time. Starter turns off the previous holder's camera, takes the static slot and
 * resets the camera offset. Disable hides the missile object at once but keeps the camera on one
 * more second before returning this controller to MissilePool.
 */
using UnityEngine;
using System.Collections;

public class AirToGroundController : MissileController {

	public static AirToGroundController lastActive;
	public GameObject camObj;
	private Vector3 startCamPos;
	public float explosionRadius = 150f;

	// Use this for initialization
	override protected void Awake () {
		base.Awake ();
		// Captures the camera offset set in the editor so that each reuse from the pool can
		// restore it in Starter.
		startCamPos = camObj.transform.localPosition;
	}

	override public void Starter(Transform target, MissileTrail trail, float speed) {
		base.Starter (target, trail, speed);
		
		if (lastActive != null)
			lastActive.DisableCamera();
		
		if (Bomb.lastActive != null)
			Bomb.lastActive.DisableCamera();

		lastActive = this;
		camObj.transform.localPosition = startCamPos;
		camObj.SetActive(true);

	}

	override protected void TargetHit (Vector3 pos, Quaternion rot, GameObject hitObj)
	{
		base.TargetHit (pos, rot, hitObj);

		if (camObj)
			camObj.transform.localPosition -= Vector3.forward*80f;
	}

	override protected void Disable(){
		missile.SetActive (false);
		StartCoroutine (WaitAndDisable ());
	}

	IEnumerator WaitAndDisable() {
		yield return new WaitForSeconds (1f);
		DisableCamera ();
		MissilePool.Instance.BackToBuffer (this);
	}

	public void DisableCamera() {
		
		camObj.SetActive (false);
	}


}
