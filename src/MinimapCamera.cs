using UnityEngine;

/// <summary>
/// Top-down minimap camera that tracks the tagged Player on X and Z while keeping its own height.
/// </summary>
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
		// A second instance destroys its own object, but the assignment below still runs, so
		// Instance ends up pointing at the newest one.
		if(instance != null)
		{
			Destroy(this.gameObject);
		}
		instance = this;
	}
	
	//--------------------------------------------------------------------------
	private void Start ()
	{
		minimapCamera = GetComponent<Camera>();
		minimapCamera.enabled = false;
		player = GameObject.FindWithTag("Player");
		
		if(player != null)
			gameObject.transform.position = new Vector3(player.transform.position.x,             
			gameObject.transform.position.y, player.transform.position.z);
	}
	
	//--------------------------------------------------------------------------
	private void FixedUpdate ()
	{
		if(!showCamera) return;
		
		if(player != null)
			gameObject.transform.position = new Vector3(player.transform.position.x, gameObject.transform.position.y, player.transform.position.z);
	}
	
	//--------------------------------------------------------------------------
	public void ToggleCamera()
	{
		showCamera = !showCamera;
		// The flag and the enabled state are flipped separately. If they drift apart, for example
		// through a pause, each toggle keeps them apart.
		minimapCamera.enabled = !minimapCamera.enabled;
	}
	
	//--------------------------------------------------------------------------
	public void OnPause()
	{
		// Pausing only hides the camera when it is shown, so unpausing does not reveal a minimap
		// that was switched off.
		if(showCamera) minimapCamera.enabled = false;
	}
	
	//--------------------------------------------------------------------------
	public void OnUnpause()
	{
		if(showCamera) minimapCamera.enabled = true;
	}
}
