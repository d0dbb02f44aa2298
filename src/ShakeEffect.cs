/*
 * Shakes a camera by adding a fresh random local offset every 0.02 seconds and removing it after
 * each wait. The two CameraShake overloads take an AirplaneCamera or a bare Camera, and their
 * amplitude fades linearly to zero. CameraShakeEasing uses the inspector's shakeInfo and its
 * easing function instead. Every call starts its own coroutine, so shakes can overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ShakeInfo
{
	public Camera cam = null;
	public float time = 0;
	public float itensity;
	public Transform camTransf = null;
	public Easings.Functions easeFunc;
}

public class ShakeEffect : MonoBehaviour 
{
	private float cameraShakeCounter = 0;
	
	private bool shaking = false;
	
	public ShakeInfo shakeInfo;
	
	//--------------------------------------------------------------------------
	public void CameraShake(AirplaneCamera c, float seconds, float itensity)
	{
		ShakeInfo shk = new ShakeInfo();
		shk.cam = c.cam;
		shk.time = seconds;
		shk.itensity = itensity;
		shk.camTransf = c.camTransf;
		
		// The coroutine is started by name, so renaming StartShaking breaks this call only at
		// runtime.
		StartCoroutine("StartShaking", shk);
	}
	//--------------------------------------------------------------------------
	public void CameraShake(Camera c, float seconds, float itensity)
	{
		ShakeInfo shk = new ShakeInfo();
		shk.cam = c;
		shk.time = seconds;
		shk.itensity = itensity;
		shk.camTransf = c.transform;
		
		StartCoroutine("StartShaking", shk);
	}

	//--------------------------------------------------------------------------
	public void CameraShakeEasing()
	{
		StartCoroutine("StartEasingShake", shakeInfo);
	}
		
	//--------------------------------------------------------------------------
	IEnumerator StartEasingShake(ShakeInfo shake)
	{
		float interval = 0.02f;
		float remaining = shake.time;
		float intensity = shake.itensity;
		Transform camTransf = shake.camTransf;
		
		// Each shake takes back only its own offset, so two shakes on the same transform do not
		// leave each other's offset there.
		while(remaining > 0)
		{

			// The easing gets the fraction of time still left, which runs from 1 down toward 0.
			intensity = shake.itensity * Easings.Interpolate(remaining/shake.time, shake.easeFunc);
			
			float randNrX = Random.Range(-intensity, intensity);
			float randNrY = Random.Range(-intensity, intensity);
			float randNrZ = Random.Range(-intensity, intensity);
			
			Vector3 offset = new Vector3(randNrX,randNrY,randNrZ);
			camTransf.localPosition += offset;
			
			yield return new WaitForSeconds(interval);		
			
			remaining -= interval;
			camTransf.localPosition -= offset;
		}
	}
	
	//--------------------------------------------------------------------------
	public IEnumerator StartShaking(ShakeInfo shake)
	{
		float interval = 0.02f;
		float remaining = shake.time;
		float intensity = shake.itensity;
		Transform camTransf = shake.camTransf;
		
		while(remaining > 0)
		{
			// With 1 second and an intensity of 10, offsets after 0.5 seconds lie within ±5 on
			// each axis.
			intensity = shake.itensity * (remaining/shake.time);
			
			float randNrX = Random.Range(-intensity, intensity);
			float randNrY = Random.Range(-intensity, intensity);
			float randNrZ = Random.Range(-intensity, intensity);
			
			Vector3 offset = new Vector3(randNrX,randNrY,randNrZ);
			camTransf.localPosition += offset;
			
			yield return new WaitForSeconds(interval);		
			
			// remaining drops by the nominal interval, not the real wait, so one second takes
			// about 50 steps.
			remaining -= interval;
			camTransf.localPosition -= offset;
		}
	}
}
