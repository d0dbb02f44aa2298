using UnityEngine;

/// <summary>
/// One pooled explosion (ExplosionPool keeps a ring of them): Play moves it to a spot and plays its
/// particles and sound; it switches itself off after <c>lifeTime</c> seconds or when Stop is called.
/// </summary>
public class ExplosionController : MonoBehaviour {

	/// <summary>Seconds the explosion stays on after Play.</summary>
	public float lifeTime = 3f;

	ParticleSystem[] particles;
	AudioSource sound;

	void Awake() {
		particles = GetComponentsInChildren<ParticleSystem>(true);
		sound = GetComponent<AudioSource>();
	}

	public void Play(Vector3 position) {
		CancelInvoke("Stop");
		transform.position = position;
		gameObject.SetActive(true);

		for (int i = 0; i < particles.Length; i++) {
			particles[i].Play();
		}
		if (sound != null) {
			sound.Play();
		}

		Invoke("Stop", lifeTime);
	}

	public void Stop() {
		CancelInvoke("Stop");
		for (int i = 0; i < particles.Length; i++) {
			particles[i].Stop();
		}
		if (sound != null) {
			sound.Stop();
		}
		gameObject.SetActive(false);
	}
}
