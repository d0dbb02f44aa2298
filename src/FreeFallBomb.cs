/*
 * Steers a bomb toward a fixed point. Each physics step it turns toward the target and moves
 * forward at constant speed, and it impacts below y 0.5, within 1 unit of the target or on any
 * trigger contact. Impact damages Enemy-tagged colliders and spawns an explosion, and two seconds
 * later the bomb and its camera are destroyed. Until StartUp runs, the target is the origin.
 */
using UnityEngine;
using System.Collections;

public class FreeFallBomb : MonoBehaviour {

	public Transform explosionPref;

	public Transform camObj;
	public int camHeigth;

	public float explosionRadius;
	public int damage;
	public float rotationSpeed;
	float g;
	float speed;

	Vector3 target;

	bool exploded;

	public static FreeFallBomb lastActive;
	// Use this for initialization
	void Start () {
		g = -Physics.gravity.y;
	}
	
	public void StartUp(Vector3 tgt, float speed) {
		target = tgt;
		this.speed = speed;
		camObj.parent = null;
		camObj.transform.position = target;
		camObj.transform.position += Vector3.up*camHeigth;
		camObj.eulerAngles = new Vector3(90, 0, 0);

		// Only the newest bomb's camera stays visible; the previous one is hidden, not destroyed.
		if(lastActive)
			lastActive.camObj.gameObject.SetActive(false);

		lastActive = this;
	}

	void FixedUpdate() {

		if (exploded)
			return;

		Vector3 dir = target - transform.position;
		Quaternion rot = Quaternion.LookRotation (dir);

		// Each step turns by the fraction Time.deltaTime*rotationSpeed of the remaining angle;
		// rotationSpeed 5 at a 0.02 s step closes 10% per step.
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime*rotationSpeed);

		transform.Translate(Vector3.forward*speed*Time.deltaTime);

		if (transform.position.y < 0.5f || Vector3.Distance (transform.position, target) < 1f) {
			Impact ();
		}

	}

	void OnTriggerEnter() {
		Impact();
	}

	void Impact() {

		if (exploded)
			return;

		exploded = true;

		Vector3 newPos = transform.position;
		newPos.y -= 5;
		Collider[] colliders = Physics.OverlapSphere(newPos, explosionRadius);
		for (int i = 0; i < colliders.Length; i++) {
			if (colliders [i].CompareTag ("Enemy")) {
				colliders [i].gameObject.GetComponent<DamageReceiver> ().ApplyDamage (damage);
			}
		}

		StartCoroutine ("Detonate");

	}

	IEnumerator Detonate() {
		Instantiate (explosionPref, transform.position, transform.rotation);

		yield return new WaitForSeconds (2f);

		Destroy (camObj.gameObject);
		Destroy (gameObject);

	}
}
