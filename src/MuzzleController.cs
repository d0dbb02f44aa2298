/*
 * Randomises a muzzle flash on each physics step: a uniform x and y scale between 0.5 and
 * scaleFactor, and a roll about the local z axis between 0 and rotationFactor degrees, with the z
 * scale kept at 1.
 */
using UnityEngine;

public class MuzzleController : MonoBehaviour {
	
	public float scaleFactor;
	public float rotationFactor;
	

	private Vector3 startScale;
	private Quaternion startRot;
	void Start () {
		startScale = transform.localScale;
		startRot = transform.localRotation;
	}
	
	void FixedUpdate () {
		transform.localScale = startScale;
		transform.rotation = startRot;
		float randScale = Random.Range(0.5f, scaleFactor);
		float randRot = Random.Range(0, rotationFactor);
		
		transform.localRotation = Quaternion.Euler(Vector3.forward * randRot);
		
		transform.localScale = new Vector3(randScale, randScale, 1);
		
	}
}
