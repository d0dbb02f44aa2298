/*
 * Moves this object from its Awake pose toward a target, lerping position and rotation at separate
 * speeds. It fires onArrival once within 0.05 units. SetTarget or Follow starts the motion, and
 * the Reset methods restore the Awake pose.
 */
using UnityEngine;

public class FollowTargetLerp : MonoBehaviour 
{
	public delegate void Arrived();
	
	public Transform target;
	public float moveSpeed, rotationSpeed, dump;
	public Arrived onArrival; 
	
	
	private Quaternion startRotation, startlocalRotation;
	private Vector3 startPosition, startLocalPosition;
	private Vector3 distance;
	private bool follow;
	private float heigth;
	
	private float tMove, tRot;
	//--------------------------------------------------------------------------
	
	private void Awake()
	{
		startRotation = transform.rotation;
		startPosition = transform.position;
		startlocalRotation = transform.localRotation;
		startLocalPosition = transform.localPosition;
	}
	
	//--------------------------------------------------------------------------
	private void Update()
	{
		if(!follow) return;
		
		// The progress values grow by speed per second: a moveSpeed of 0.5 reaches the target in
		// about 2 seconds. Both lerps start from the Awake pose, not from the current one.
		tMove += Time.deltaTime * moveSpeed;
		tRot  += Time.deltaTime * rotationSpeed;
		
		transform.position = Vector3.Lerp(startPosition, target.position, tMove);
		transform.rotation = Quaternion.Slerp(startRotation, target.rotation, tRot);
		
		
		
		distance = transform.position - target.position;
		
		// Arrival is judged on position only, so the rotation may still be turning when the
		// callback fires and following stops.
		if(Mathf.Abs(distance.magnitude) <= 0.05)
		{
			if(onArrival != null) onArrival();
			follow = false;
		}
	}
	
	//--------------------------------------------------------------------------
	public void SetTarget(Transform tgtPos, Arrived callback)
	{
		target = tgtPos;
		onArrival = callback;
		// Unlike Follow, this call does not zero tMove and tRot, so a later trip carries over the
		// earlier progress.
		follow = true;
	}
	
	//--------------------------------------------------------------------------
	public void ResetTransform()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
	}
	
	//--------------------------------------------------------------------------
	public void ResetLocalTransform()
	{
		transform.localPosition = startLocalPosition;
		transform.localRotation = startlocalRotation;
	}
	
	//--------------------------------------------------------------------------
	public void Follow()
	{
		if(target != null)
		{
			tMove = tRot = 0;
			follow = true;
		}
		else
		{
			Debug.LogWarning("There is no target to follow");
		}
	}
	
	//--------------------------------------------------------------------------
	public void Follow(Arrived callback)
	{
		onArrival = callback;
		Follow();
	}
}
