/*
 * Scales an object in proportion to its distance from the MoverController instance every frame
 * and, when move is set, slides its local position between endPos and startPos according to that
 * distance.
 */
using UnityEngine;

public class ArrowTarget : MonoBehaviour {
	
	private Transform target;
	private Transform transf;
	
	private float distance;
	private float size;
	public float distConst;
	
	public float maxDistance = 3000;
	
	public Vector3 endPos;
	public Vector3 startPos;
	
	public bool move;
	
	// Use this for initialization
	void Start () {
		target = MoverController.Instance.transform;
		transf = transform;
		
		FollowAirplane.Instance.EnableArrowCam(true);
	}
	
	void Update(){
		distance = Vector3.Distance(transf.position, target.position);
		size = distance * distConst;
		transf.localScale = Vector3.one * size;
		
		// Distance is normalised by maxDistance: at 1500 of 3000 the position sits halfway, at
		// 3000 or beyond it stays at startPos, and at zero it sits at endPos.
		if(move)transf.localPosition = Vector3.Lerp(endPos, startPos, Mathf.Clamp01(distance / maxDistance) );
	}
}
