/*
 * Drives the chase rig behind the plane. Each physics step eases this transform toward a point
 * above and behind the target and tilts tiltObj with the yaw. airpCams is an ordered list of views
 * and camIndx marks the active one. Switch, SetCam and Start exit the old view before entering the
 * new one, copy its field of view to the sky and arrow cameras, and store the index in
 * StateKeeper.
 */
using UnityEngine;
using System.Collections.Generic;

public class FollowAirplane : MonoBehaviour 
{
	private static FollowAirplane instance;
	
	protected Transform target;
	public float distance = 10.0F;
	public float height = 2.0F;
	public float distDamping = 150;
	public float rotationDamping = 10;
	
	public Transform tiltObj;
	public Camera cam1, cam2, arrowCam;
	
	public Camera cockpitCam;
	private Camera skycam;
	private Camera uiCam;
	private int camIndx;
	private List<AirplaneCamera> airpCams;
	
	public Transform skyCamTransf;
	
	private Cockpit cockpit;
	private AirplaneCamera panelCam;
	private ShakeEffect shakeCam;
	private bool stop;
	private float cameraShakeCounter;
	private float nextShakeTime;
	
	public static FollowAirplane Instance
	{
		get{return instance;}
	}
	
	//--------------------------------------------------------------------------
	private void Awake()
	{
		// A second instance destroys its own object and stops here, so Instance keeps the first.
		if(instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this; 
		
		// cam2 is activated but left disabled, so OnEnter and OnExit can toggle just its Camera
		// component.
		cam2.gameObject.SetActive(true);
		cam2.enabled = false;
		
		skycam = skyCamTransf.GetComponent<Camera>();
		
		airpCams = new List<AirplaneCamera>();
		// Index 0 is the chase view, boosting from 60 to 100. Index 1 narrows to 45 under boost,
		// and its callbacks toggle the arrow camera and turn the sky camera half round.
		airpCams.Add(new AirplaneCamera(cam1.GetComponent<Camera>(), true, 60, 100, null, null, Vector3.zero));
		airpCams.Add(new AirplaneCamera(cam2.GetComponent<Camera>(), false, 60, 45, ActivateBackCam, DeactivateBackCam,Vector3.zero));
	}
	
	//--------------------------------------------------------------------------
	private void Start()
	{
		cockpit = PlaneManager.Instance.Airplane.cockpit;
		
		if(target == null)
		    target = MoverController.Instance.transform;
		
		// Without a cockpit only the two views from Awake exist, so indices 2 and 3 never occur.
		if(cockpit != null)
		{
			cockpit.SetCam(cockpitCam);
			cockpit.ActivatePanel(false);
			
			// Indices 2 and 3 share cockpitCam and its settings. Only index 2 turns the panel on
			// when entered, while both turn it off when left.
			airpCams.Add(new AirplaneCamera(cockpitCam, true, 70, 100, ActivateCockpit, DeactivateCockpit, cockpit.fovAdjust));
			// panelCam stays out of the list, so Switch never selects it, but SetAirplaneCamsFOV
			// and CameraShake still drive it.
			panelCam = new AirplaneCamera(cockpit.panelCam, false, 40, 48, null, null, Vector3.zero);
			airpCams.Add(new AirplaneCamera(cockpitCam, true, 70, 100, null, DeactivateCockpit, cockpit.fovAdjust));
		}
		
		int index = StateKeeper.Instance.currentCam;
		Debug.Log ("CamIndex: " + index);
		// A saved index of 1 (rear view), or a cockpit view on a plane without a cockpit, is
		// restored as the chase view instead.
		index = index == 1 || index >= airpCams.Count ? 0 : index;
		
		// camIndx is still 0 here, so the chase camera is exited before the saved view is entered.
		airpCams[camIndx].OnExit();
		camIndx = index;
		airpCams[camIndx].OnEnter();
		Debug.Log ("CamIndex: " + index);
		
		skycam.fieldOfView = airpCams[camIndx].cam.fieldOfView;
		arrowCam.fieldOfView = airpCams[camIndx].cam.fieldOfView;
		
		shakeCam = gameObject.AddComponent<ShakeEffect>();
		uiCam = UIManager.Instance.uiCamera;
	}
	
	//--------------------------------------------------------------------------
	public AirplaneCamera CurrentCam()
	{
		return airpCams[camIndx];
	}
	
	//--------------------------------------------------------------------------
	void FixedUpdate ()
	{
		if(stop)
			return;
		
		// A missing target sets stop, which nothing in this class clears, so the rig freezes
		// there.
		if(target == null)
		{
			stop = true;
			return;
		}

		// Calculate the current rotation angles
		Quaternion rotation = Quaternion.Slerp(transform.rotation, target.rotation, rotationDamping*Time.fixedDeltaTime);
		// Calculate the current position
		transform.position = Vector3.Lerp(transform.position, target.position + (target.up * height) - (rotation * Vector3.forward * distance), distDamping*Time.fixedDeltaTime);

		// Set the rotation
		transform.rotation = rotation;
		
		if(!MoverController.Instance.IsStart)
			return;
		
		float tilt = 180;
		// A yaw of 0.2 gives 180 - 10 = 170. The clamp to 160..200 means yaw beyond ±0.4 adds
		// nothing.
		if(Mathf.Abs(MoverController.Instance.Yaw) > 0.01f)
		{
			tilt = 180 - MoverController.Instance.Yaw * 50;
		}
		
		if(tilt <= 160) tilt = 160;
		else if(tilt >= 200) tilt = 200;
		
		tiltObj.localEulerAngles = Vector3.Lerp(tiltObj.localEulerAngles, new Vector3(0, 0, tilt), 2*Time.fixedDeltaTime);
		
		// In either cockpit view, tiltObj copies the cockpit camera's rotation turned 180 degrees
		// about its forward axis, replacing the easing above.
		if(camIndx >= 2)
		{
			tiltObj.rotation = airpCams[2].camTransf.rotation;
			tiltObj.Rotate(Vector3.forward * 180);
		}
	}
	
	//--------------------------------------------------------------------------
	public void CameraShake(float seconds)
	{
		// Shakes start at most once per second; calls in between are dropped, not queued.
		if(Time.time < nextShakeTime) return;
		
		nextShakeTime = Time.time + 1;
		
		if(camIndx == 2)
		{
			// In the first cockpit view the panel camera shakes lightly as well, alongside the
			// active view and the UI camera.
			shakeCam.CameraShake(panelCam, seconds, 0.05f);
		}
		
		shakeCam.CameraShake(CurrentCam(), seconds, 1);
		shakeCam.CameraShake(uiCam, seconds, 10);
	}
	
	//--------------------------------------------------------------------------
	public void Switch()
	{
		airpCams[camIndx].OnExit();
		camIndx++;
		// Wraps to the chase view after index 3 with a cockpit, or after index 1 without one.
		if(camIndx >= airpCams.Count) camIndx = 0;
		
		airpCams[camIndx].OnEnter();
		skycam.fieldOfView = airpCams[camIndx].cam.fieldOfView;
		arrowCam.fieldOfView = airpCams[camIndx].cam.fieldOfView;
		
		LockTarget.Instance.CameraChanged(airpCams[camIndx]);
		
		StateKeeper.Instance.currentCam = camIndx;
	}
	
	//--------------------------------------------------------------------------
	public void SetCam(int indx)
	{
		airpCams[camIndx].OnExit();
		camIndx = indx;
		if(camIndx >= airpCams.Count) camIndx = 0;
		
		
		airpCams[camIndx].OnEnter();
		skycam.fieldOfView = airpCams[camIndx].cam.fieldOfView;
		arrowCam.fieldOfView = airpCams[camIndx].cam.fieldOfView;
		
		LockTarget.Instance.CameraChanged(airpCams[camIndx]);
		
		StateKeeper.Instance.currentCam = camIndx;
	}
	
	//--------------------------------------------------------------------------
	public void Reset()
	{
		// Every listed camera is disabled and cam1 is switched on before SetCam(0). SetCam then
		// still runs OnExit on the old view, so its callbacks restore the panel, tilt or sky
		// camera.
		enabled = true;
		this.transform.rotation = Quaternion.identity;
		this.transform.position = new Vector3(0,0,0);
		tiltObj.rotation = Quaternion.Euler(0, 0, 180);
		
		arrowCam.enabled = false;
		arrowCam.gameObject.SetActive(false);
		
		for(int i = 0; i < airpCams.Count; i++)
		{
			airpCams[i].cam.enabled = false;
		}
		
		cam2.enabled = false;
		cam1.gameObject.SetActive(true);
		cam1.enabled = true;
		
		if(cockpit != null)
		{
			cockpit.ActivatePanel(false);
		}

		SetCam(0);		
	}
	
	//--------------------------------------------------------------------------
	void AlertCockpitFree()
	{
	}
	
	//--------------------------------------------------------------------------
	void RotateSkyCam()
	{
		skyCamTransf.Rotate(Vector3.up * 180);
	}
	
	void ActivateCockpit()
	{
		cockpit.ActivatePanel(true);
	}
	
	void DeactivateCockpit()
	{
		cockpit.ActivatePanel(false);
		tiltObj.localRotation = Quaternion.Euler(0, 0, 180);
	}
	
	//--------------------------------------------------------------------------
	void ActivateBackCam()
	{
		arrowCam.enabled = false;
		RotateSkyCam();
	}
	
	//--------------------------------------------------------------------------
	void DeactivateBackCam()
	{
		arrowCam.enabled = true;
		RotateSkyCam();
	}
	
	//--------------------------------------------------------------------------
	public void SetCockpitActiveIfEnabled(bool val)
	{
		if(camIndx == 2)
		{
			panelCam.cam.enabled = val;
		}
	}
	
	//--------------------------------------------------------------------------
	public void SetAirplaneCamsFOV(float time)
	{
		// Every listed view gets the factor, including inactive ones, so switching views mid-boost
		// keeps the matching field of view.
		for(int i = 0; i < airpCams.Count; i++)
		{
			airpCams[i].SetFov(time);
		}
		
		skycam.fieldOfView = airpCams[camIndx].cam.fieldOfView;
		arrowCam.fieldOfView = airpCams[camIndx].cam.fieldOfView;
		
		if(panelCam != null)
		{
			panelCam.SetFov(time);
		}
	}
	
	//--------------------------------------------------------------------------
	public void EndMission()
	{
		// Reset re-enables this component, so disabling must follow it.
		Reset();
		enabled = false;
		cam1.farClipPlane = 200;
		skyCamTransf.parent = cam1.transform;
	}

	public void EnableArrowCam(bool enab)
	{
		arrowCam.enabled = enab;
		arrowCam.gameObject.SetActive(enab);
	}
	
	//--------------------------------------------------------------------------
	public void PlayerDead()
	{
		// SetCam(0) saves 0 to StateKeeper, so the earlier index is written back afterward for the
		// next Start.
		int camIndex = camIndx;
		
		SetCam(0);
		
		StateKeeper.Instance.currentCam = camIndex;
		
		enabled = false;
		// With following off, the camera moves 500 up and 500 back in its own frame, then faces
		// the target.
		transform.Translate(0,500,-500, Space.Self);
		
		transform.LookAt(target);
		
	}
}
