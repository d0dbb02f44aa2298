using UnityEngine;

/// <summary>
/// The player's cannon: between StartShooting and StopShooting it fires a player bullet from
/// AmmoPool out of every gun every <c>fireInterval</c> seconds, with a small random spread, shows
/// the muzzle flashes and plays its sound. It stops when the plane is destroyed.
/// </summary>
public class MachineGun : MonoBehaviour {

	/// <summary>The gun muzzles; the object itself when none is set.</summary>
	public Transform[] guns;
	public GameObject[] muzzleFlashes;
	public float fireInterval = 0.08f;
	/// <summary>Random spread in degrees.</summary>
	public float spread = 0.5f;

	bool shooting;
	float nextShot;
	AudioSource audioSource;

	void Awake() {
		audioSource = GetComponent<AudioSource>();
		if (guns == null || guns.Length == 0)
			guns = new Transform[] { transform };
		ShowFlashes(false);
	}

	public void StartShooting() {
		if (shooting)
			return;
		shooting = true;
		ShowFlashes(true);
		if (audioSource != null)
			audioSource.Play();
	}

	public void StopShooting() {
		shooting = false;
		ShowFlashes(false);
		if (audioSource != null)
			audioSource.Stop();
	}

	void Update() {
		if (!shooting)
			return;

		if (AirplaneMotion.Instance != null && AirplaneMotion.Instance.life <= 0f) {
			StopShooting();
			return;
		}
		if (AmmoPool.Instance == null || Time.time < nextShot)
			return;

		nextShot = Time.time + fireInterval;
		for (int i = 0; i < guns.Length; i++) {
			Quaternion rot = guns[i].rotation * Quaternion.Euler(Random.Range(-spread, spread), Random.Range(-spread, spread), 0f);
			AmmoPool.Instance.PopPlayerBullet(guns[i].position, rot);
		}
	}

	void ShowFlashes(bool show) {
		if (muzzleFlashes == null)
			return;
		for (int i = 0; i < muzzleFlashes.Length; i++) {
			if (muzzleFlashes[i] != null)
				muzzleFlashes[i].SetActive(show);
		}
	}
}
