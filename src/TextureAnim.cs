/*
 * Cycles a renderer's main texture offset through the offsets array at fps entries per second,
 * looping forever from Start.
 */
using UnityEngine;
using System.Collections;

public class TextureAnim : MonoBehaviour {
	
	public float fps;
	public MeshRenderer rend;
	public Vector2[] offsets;
	public Vector2[] tilings;
	float interval;
	WaitForSeconds seconds;


	//--------------------------------------------------------------//
	// METHODS
	//--------------------------------------------------------------//
	
	void Start() {
		
		// With fps at zero the interval stays 0, so each offset still lasts one frame.
		if (fps != 0.0f) {
			
			// For example, 12 fps gives about 0.083 s per offset.
			interval = 1.0f / fps;
		}
		
		seconds = new WaitForSeconds(interval);
		
		Play();
	}
	
	public void Play () {
		
		StartCoroutine("CPlay");
		
	}
	
	public IEnumerator CPlay () {
		
		// With no offsets there is nothing to cycle.
		if (offsets.Length == 0) yield break;
		
		while (true) {
			
			for (int i = 0; i < offsets.Length; i++) {
				
				// Reading material gives this renderer its own material instance, so objects
				// sharing the original material are not affected.
				rend.material.SetTextureOffset("_MainTex", offsets[i]);
				
				yield return new WaitForSeconds(interval);
			}
			
		}
	}
	
}
