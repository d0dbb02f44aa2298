/*
 * Draws a 200-pixel-wide "Click Here" text area centred horizontally, using the assigned skin's
 * style.
 */
using UnityEngine;

public class DemoScript : MonoBehaviour {

	public GUISkin guiSkin;

	void OnGUI () {
		GUI.TextArea (new Rect (Screen.width / 2 - 100, 50, 200, 30), "Click Here", guiSkin.textArea);
	}
}
