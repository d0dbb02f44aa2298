/*
 * A trail driven by a TrailRenderer. The constructor parents the trail object under the given
 * transform with rendering off; Play turns on the object and the renderer, and Stop turns both
 * off.
 */
using UnityEngine;

public class MissileTrailNoParticle : MissileTrail {
	public TrailRenderer renderer;
	public GameObject go;

	public MissileTrailNoParticle(uint id, GameObject go, Transform parent)
	{
		this.go = go;
		renderer = go.GetComponent<TrailRenderer> ();
		transf = go.transform;
		transf.parent = parent;
		renderer.enabled = false;
	}

	public override void Stop(){
		go.SetActive (false);
		renderer.enabled = false;
	}

	public override void Play()
	{
		go.SetActive (true);
		renderer.enabled = true;

		Debug.Log ("MissileTrailNoParticle play");

	}
}
