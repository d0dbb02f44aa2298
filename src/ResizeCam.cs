using UnityEngine;

public class ResizeCam : MonoBehaviour {
	
	public Camera targetCam;

	// Use this for initialization
	void Start () {
		Debug.Log(targetCam.pixelRect);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	Rect ResizeRect(Rect orig)
	{
		Rect aux;
		float scaleH, scaleW;
		float h = Screen.height;
		float w = Screen.width;
		
		// The rectangle is scaled from a 1024x768 layout. Width uses the height scale, so shapes
		// keep their proportions and only x follows the width scale.
		scaleH = h/768;
		scaleW = w/1024;
		aux = new Rect(orig.x*scaleW,orig.y*scaleH,orig.width*scaleH,orig.height*scaleH);
		
		return aux;
	}
}
