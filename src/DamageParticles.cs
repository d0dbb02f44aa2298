/*
 * Pairs a particle object with a threshold value, and can report whether the particle is active in
 * the hierarchy or switch it on.
 */
using UnityEngine;

[System.Serializable]
public class DamageParticles {
	public GameObject particle;
	public float percentage;

	public bool IsActive {
		get {
			return particle.activeInHierarchy;
		}
	}

	public void Enable () {
		particle.SetActive (true);
	}
}
