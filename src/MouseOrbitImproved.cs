/*
 * Orbits this transform around a target at a fixed distance, driven by touch drags. Yaw is kept in
 * x and pitch in y, and the pose is applied in LateUpdate. Pitch is clamped between the limits,
 * and an optional screen rectangle gates input. ResetTransform restores the Awake pose.
 */
using UnityEngine;
using System;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour {

	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public float distanceMin = .5f;
	public float distanceMax = 15f;
	
	public bool useLimitArea;
	public Rect limitAreaProp;
	
	private Quaternion startRotation;
	private Vector3 startPosition;
	
	private float x = 0.0f;
	private float y = 0.0f;
	
	//--------------------------------------------------------------------------
	void Awake()
	{
		startRotation = transform.rotation;
		startPosition = transform.position;
	}
	
	//--------------------------------------------------------------------------
	void Start ()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
		
		// The rectangle is flipped vertically because Input.mousePosition counts y from the bottom
		// of the screen.
		limitAreaProp = RectUtility.PropToRect(limitAreaProp);
		limitAreaProp.y = Screen.height - limitAreaProp.height - limitAreaProp.y;
	}
	
	//--------------------------------------------------------------------------
	void LateUpdate() 
	{
		if (target)
		{
			// Outside the area the whole update is skipped, including following a moving target.
			if(useLimitArea)
				if(!limitAreaProp.Contains(Input.mousePosition))
					return;
			
			if (Input.touchCount > 0) 
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					// Horizontal drags also scale with distance, so a farther camera turns faster.
					// A 100-pixel drag on a 1000-pixel-wide screen at distance 5 adds 60 times
					// deltaTime degrees.
					x += Input.GetTouch(0).deltaPosition.x / Screen.width * xSpeed * distance * Time.deltaTime;
					y -= Input.GetTouch(0).deltaPosition.y / Screen.height * ySpeed * Time.deltaTime;
				}
			}
			
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
		
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;
		
			transform.rotation = rotation;
			transform.position = position;
		
			
		}
	}
	
	//--------------------------------------------------------------------------
	public static float ClampAngle(float angle, float min, float max) {
		// Only one turn is removed, so 700 becomes 340 but 800 becomes 440 before the clamp.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
	
	//--------------------------------------------------------------------------
	public void ResetTransform()
	{
		transform.rotation = startRotation;
		transform.position = startPosition;
		
		// The angles are re-read from the restored rotation, so the next LateUpdate does not jump
		// back to the old orbit.
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	}
}
