/*
 * Holds a single minimap camera that starts hidden. While shown, it follows the x and z of the
 * object tagged Player each physics step and keeps its own height. OnPause and OnUnpause hide and
 * restore the camera only while it is meant to be shown.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Minimap Camera")]
public class MinimapCamera : MonoBehaviour
{
	
	private static MinimapCamera instance;
	
	public static MinimapCamera Instance
	{
		get{return instance;}
	}
	
	private Camera minimapCamera;
	public Camera Cam {get{return minimapCamera;}}
	
	private GameObject player;
	
	private bool showCamera;
	
	//--------------------------------------------------------------------------
	private void Awake ()
	{
		// A second instance destroys its own object and stops here, so Instance keeps the first.
		if(instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}
	
	//--------------------------------------------------------------------------
	private void Start ()
	{
		minimapCamera = GetComponent<Camera>();
		minimapCamera.enabled = false;
		// The player is looked up once. If no object has the tag, the camera stays where it was
		// placed and never follows.
		player = GameObject.FindWithTag("Player");
		
		if(player != null)
			gameObject.transform.position = new Vector3(player.transform.position.x,             
			gameObject.transform.position.y, player.transform.position.z);
	}
	
	//--------------------------------------------------------------------------
	private void FixedUpdate ()
	{
		// While the minimap is hidden its position is not updated, so it can be stale until the
		// first step after showing.
		if(!showCamera) return;
		
		if(player != null)
			gameObject.transform.position = new Vector3(player.transform.position.x, gameObject.transform.position.y, player.transform.position.z);
	}
	
	//--------------------------------------------------------------------------
	public void ToggleCamera()
	{
		showCamera = !showCamera;
		// The camera follows the flag, so a toggle while paused cannot set them apart.
		minimapCamera.enabled = showCamera;
	}
	
	//--------------------------------------------------------------------------
	public void OnPause()
	{
		// showCamera is left as it was, so OnUnpause knows whether to switch the camera back on.
		if(showCamera) minimapCamera.enabled = false;
	}
	
	//--------------------------------------------------------------------------
	public void OnUnpause()
	{
		if(showCamera) minimapCamera.enabled = true;
	}
}
