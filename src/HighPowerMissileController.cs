/*
 * Replaces the base hit handling with a wide blast. It hides the first child mesh, spawns
 * explosionPrefab, sends ApplyDamage to every collider tagged Enemy or Player within
 * explosionRadius and destroys the missile object.
 */
using UnityEngine;

public class HighPowerMissileController : MissileController {

	private bool isHit;
	public float explosionRadius = 1000f;

	override protected void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj) {
		((MeshRenderer)transform.GetComponentInChildren<MeshRenderer> ()).enabled = false;

		Instantiate (explosionPrefab, pos, rot);

		Collider[] theColliders = Physics.OverlapSphere (pos, explosionRadius);
		foreach (Collider collider in theColliders) {
			if (collider.tag == "Enemy") {
				if (!isHit) {
					isHit = true;
				}
				collider.SendMessage ("ApplyDamage", damage);
			} else if (collider.tag == "Player") {
				collider.SendMessage ("ApplyDamage", damage);
			}
		}

		Destroy (gameObject);
	}
}
