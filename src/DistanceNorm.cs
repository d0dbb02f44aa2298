/*
 * Reports through onNormDistance, every checkInterval seconds, how far apart two transforms are as
 * a fraction of their distance when checking began, clamped to 0..1. Begin starts the repeating
 * check, WaitAndBegin delays it by waitToBeginCheck, and SetDistanceNorm pushes a given value
 * through the same event.
 */
using UnityEngine;
using UnityEngine.Events;

public class DistanceNorm : MonoBehaviour {

	public Transform target1;
	public Transform target2;
	public float checkInterval = 0.1f;
	
	private float _startDistance;
	private float _endLimit;
	
	public bool beginAtStart;
	private bool checking;

	public float waitToBeginCheck = 0.5f;
	
	public FloatEvent onNormDistance;
	
	void Start () {
		if(!beginAtStart)return;
		if(target1 == null || target2 == null){
			Debug.LogError("Target null.");
			return;
		}
		Begin();
	}
	
	public void WaitAndBegin(){
		Invoke("Begin", waitToBeginCheck);
	}
	
	/// <summary>
	/// Only records the reference distance; it starts no checks.
	/// </summary>
	public void Setup(){
		_startDistance = Vector3.Distance(target2.position, target1.position);
	}
	
	public void Begin(){
		if(target1 == null || target2 == null){
			Debug.LogError("Target null.");
			return;
		}
		
		// Prevents a second InvokeRepeating; checking is never reset in this class, so only the
		// first Begin takes effect.
		if(checking)return;
		
		_startDistance = Vector3.Distance(target2.position, target1.position);
		_endLimit = 100;
		checking = true;
		InvokeRepeating("CheckDistance", 0, checkInterval);
	}
	
	public void Begin(Transform target1, Transform target2){
		this.target1 = target1;
		this.target2 = target2;
		Begin();
	}
	
	public void CheckDistance(){
		onNormDistance.Invoke( GetDistanceNorm() );
	}
	
	public float GetDistance(){
		return Vector3.Distance(target1.position, target2.position);
	}
	
	public float GetDistanceNorm(){
		float dist = Vector3.Distance(target1.position, target2.position);
		// When targets start 200 apart, a distance of 50 gives 0.25, and anything farther than the
		// start gives 1.
		return Mathf.Clamp01(dist  / _startDistance);
	}
	
	public void SetDistanceNorm(float norm){
		onNormDistance.Invoke( Mathf.Clamp01(norm) );
	}
}
