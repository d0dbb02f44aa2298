/*
 * Draws filterTex over exactly this camera's viewport, flipping pixelRect's bottom-up y into GUI's
 * top-down y, and destroys its own object two seconds after SelfDestruct is called.
 */
using UnityEngine;
using System.Collections;

public class BombCameraController : MonoBehaviour {

	// GUI Texture object for showing
	public Texture2D filterTex;

	void OnGUI()
	{
		Rect rct = GetComponent<Camera> ().pixelRect;

		GUI.DrawTexture(new Rect(rct.x, Screen.height-rct.y-rct.height, rct.width, rct.height), filterTex, ScaleMode.StretchToFill);
	}

	public void SelfDestruct() {
		StartCoroutine (DelayedDestruct ());
	}

	IEnumerator DelayedDestruct() {
		yield return new WaitForSeconds (2f);
		Destroy (gameObject);
	}
}
