/*
 * Moves the object found at /CameraPrincipal between camera holders, parenting it to the active
 * one and keeping only that holder active. The c key steps forward with wraparound, v jumps to
 * index 1, and SwitchCam steps from code. Entering index 3 also runs CameraLegal on that holder.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Switch Camera")]
public class SwitchCamera : MonoBehaviour 
{
	public int cam;
	public GameObject[] cameraList;
	public Camera spriteCamera;
	
	private static SwitchCamera instance;

	public static SwitchCamera Instance
	{
		get{return instance;}
	}

	private GameObject mainCamera;
	private bool hasPosition;
	private Vector3 pos;	

	//--------------------------------------------------------------------------
	private void Awake()
	{
		// Here a newer instance destroys the older object and takes over Instance.
		if(instance != null)
		{
			Destroy(instance.gameObject);
		}
		instance = this;
	}
	
	//--------------------------------------------------------------------------
	private void Start () 
	{
		mainCamera = GameObject.Find("/CameraPrincipal");
		
		for(int i = 0; i < cameraList.Length; i++)
		{
			cameraList[i].SetActive(false);
		}

		// cam must be a valid index when Start runs; the main camera sits at the holder's origin.
		mainCamera.transform.parent = cameraList[cam].transform;
		mainCamera.transform.localPosition = Vector3.zero;
		cameraList[cam].SetActive(true);
	}
	
	//--------------------------------------------------------------------------
	private void Update () 
	{
		// aux holds the old index so that any change is applied once. Pressing both keys in one
		// frame ends on 1.
		int aux = cam;

		if(Input.GetKeyDown("c"))
		{
			if(++cam >= cameraList.Length)
			{	
				cam = 0;
			}
		}

		if(Input.GetKeyDown("v"))
		{
			cam = 1;
		}
		
		if(aux != cam)
		{
			cameraList[aux].SetActive(false);
			
			mainCamera.transform.parent = cameraList[cam].transform;
			mainCamera.transform.localPosition = Vector3.zero;
			
			cameraList[cam].SetActive(true);
			
			if(cam == 3)//Legal camera
			{
				CameraLegal(cameraList[3]);
			}
		}
	}
	
	//--------------------------------------------------------------------------
	public void SwitchCam()
	{
		int aux = cam;
		
		if(++cam >= cameraList.Length)
		{	
			cam = 0;
		}
		
		cameraList[aux].SetActive(false);
		mainCamera.transform.parent = cameraList[cam].transform;
		mainCamera.transform.localPosition = Vector3.zero;
		
		cameraList[cam].SetActive(true);
		
		if(cam == 3)//Legal camera
		{
			CameraLegal(cameraList[3]);
		}
	}
	
	//--------------------------------------------------------------------------
	public void VisibilityChange(float dist)
	{
		// The loop variable hides the cam field; each holder needs a Camera component.
		foreach(GameObject cam in cameraList)
		{
			cam.GetComponent<Camera>().farClipPlane = dist;
		}
	}
	
	//--------------------------------------------------------------------------
	private void CameraLegal(GameObject obj)
	{
		// The spot, 300 along x and 2 along z from this object, is chosen once. It is reused until
		// this object is more than 400 away from it.
		if(!hasPosition)
		{
			pos = new Vector3(transform.position.x+300, transform.position.y, transform.position.z+2);
			hasPosition = true;
		}
		
		obj.transform.position = pos;
		obj.transform.LookAt(transform.position);
		
		float aux = Vector3.Distance(obj.transform.position, transform.position);
		
		if(aux > 400)
		{
			hasPosition = false;
		}
		
		// Each entry changes the field of view by only 0.2, and only inside 20..51. It narrows
		// beyond 100 units and widens nearer, and once outside that range it is not adjusted
		// again.
		if(obj.GetComponent<Camera>().fieldOfView <= 51 && obj.GetComponent<Camera>().fieldOfView >= 20)
		{
			if(aux > 100)
			{
				obj.GetComponent<Camera>().fieldOfView -= 0.2f;
			}
			else
			{
				obj.GetComponent<Camera>().fieldOfView += 0.2f;
			}
		}
	}
}
