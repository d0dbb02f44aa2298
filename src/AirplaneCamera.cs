/*
 * Wraps one camera with a normal and a boosted field of view, plus an optional local-position
 * offset. SetFov blends both by a single factor and ResetFov snaps them back. OnEnter and OnExit
 * enable or disable the camera, then run their optional callbacks.
 */
using UnityEngine;

public class AirplaneCamera
{
	public delegate void CameraAction();
	
	public Camera cam;
	public Transform camTransf;
	public bool showLockTarget;
	private bool adjustPosition;
	
	private Vector3 startPosition, endPosition;
	
	public float startFov, boostFov;	
	
	public CameraAction onEnter, onExit;
	
	//---------------------------------------------------------------------------
	public AirplaneCamera(Camera camera, bool showLock, float startFOV, float boostFOV,
							CameraAction onEnt, CameraAction onExt, Vector3 adjust)
	{
		cam = camera;
		showLockTarget = showLock;
		
		startFov = startFOV;
		boostFov = boostFOV;
		
		onEnter = onEnt;
		onExit = onExt;
		
		camTransf = cam.transform;
		
		// A zero offset leaves adjustPosition false, so SetFov and ResetFov never move the camera.
		if(adjust != Vector3.zero)
		{	
			startPosition = camTransf.localPosition;
			endPosition = startPosition + adjust;
			adjustPosition = true;
		}
		
		cam.fieldOfView = startFov;
	}
	
	//--------------------------------------------------------------------------
	public void ResetFov()
	{
		cam.fieldOfView = startFov;
		if(adjustPosition)
		{
			camTransf.localPosition = startPosition;
		}
	}

	//--------------------------------------------------------------------------
	public void SetFov(float time)
	{
		// Lerp clamps time to 0..1. With 60 and 100, a time of 0.5 gives 80 and a time of 2 gives
		// 100.
		cam.fieldOfView = Mathf.Lerp(startFov, boostFov, time);
		if(adjustPosition)
		{
			camTransf.localPosition = Vector3.Lerp(startPosition,endPosition,time);
		}
	}
	
	//--------------------------------------------------------------------------
	public void OnEnter()
	{
		cam.enabled = true;
		if(onEnter != null) onEnter();
	}
	
	//--------------------------------------------------------------------------
	public void OnExit()
	{
		cam.enabled = false;
		if(onExit != null) onExit();
	}

}
