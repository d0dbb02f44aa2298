using UnityEngine;

/// <summary>
/// A smoke trail object that MissilePool hands to a launched missile in turn. The missile carries
/// <c>transf</c> along while it flies; Play starts the trail's particles and Stop ends them.
/// MissileTrailNoParticle is the variant drawn by a TrailRenderer.
/// </summary>
public class MissileTrail {

	public Transform transf;

	ParticleSystem[] particles;

	public MissileTrail() {
	}

	public MissileTrail(uint id, GameObject go, Transform parent) {
		transf = go.transform;
		transf.parent = parent;
		go.name = "MissileTrail" + id;
		particles = go.GetComponentsInChildren<ParticleSystem>(true);
		Stop();
	}

	public virtual void Play() {
		transf.gameObject.SetActive(true);
		if (particles == null)
			return;
		for (int i = 0; i < particles.Length; i++) {
			particles[i].Play();
		}
	}

	public virtual void Stop() {
		if (particles == null)
			return;
		for (int i = 0; i < particles.Length; i++) {
			particles[i].Stop();
		}
	}
}
