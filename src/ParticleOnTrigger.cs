using UnityEngine;
using System.Collections.Generic;

public class ParticleOnTrigger : MonoBehaviour {

	public ParticleSystem particle;
	public List<string>tags;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		// Only colliders whose tag is listed trigger the particles. An empty list never plays.
		if(tags.Contains(other.tag)){
			particle.Play();
		}
	}
}
