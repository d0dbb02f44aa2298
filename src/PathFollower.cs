/*
 * Moves an object along a list of waypoints. EnemyManager steps it through OnUpdate(deltaTime)
 * after SetupWtps registers it. Waypoints come from the first source that yields any: the
 * inspector array with its null entries removed, then WaypointHolder by waypointKeyName, then the
 * children of parentWpt in forward or reverse order. With none, the component disables itself. At
 * the last waypoint the object wraps to the first if loop is set; otherwise it stops, notifies
 * callbackAtArrival for DefendTarget objects only, and raises onArrival.
 */
using UnityEngine;

public class PathFollower : MonoBehaviour {

	public Transform[] wpts;
	public Transform rotateObj;
	public Transform parentWpt;
	public string waypointKeyName;
	private int wpindx;
	public int waypointOffset;
	public float speed;
	public bool smoothRotation;
	public float rotationDamping;
	public float wptPrecision;
	public bool loop;
	public bool dontChangeY;
	public bool getWptsFromParent;
	public bool invertWptsOrder;
	public bool setPositoinToFirstWaypoint;
	public GameObject callbackAtArrival;

	public UnityEngine.Events.UnityEvent onArrival;
	
	private Transform transf;
	private Vector3 inicialPosition;
	private Vector3 desiredPosition;
	private Vector3 desiredRotation;
	private Quaternion lookRotation;
	
	private EnemyManager manager;

	private bool follow;

	// Use this for initialization
	void Start () {

		if (wpts != null && wpts.Length > 0) {
			bool setEnabled = false;
			for (int index = 0; index < wpts.Length; index++) {
				// The path is used if at least one entry is set; the empty entries are left out.
				if(wpts[index] != null){
					setEnabled = true;
				}
			}
			if(setEnabled){
				wpts = System.Array.FindAll(wpts, w => w != null);
				SetupWtps();
			} else {
				enabled = false;
			}
		} else if (WaypointHolder.Instance != null && WaypointHolder.Instance.GetWaypoints(waypointKeyName)?.Length > 0) {
			wpts = WaypointHolder.Instance.GetWaypoints(waypointKeyName);
			if(wpts != null && wpts.Length > 0){
				SetupWtps();
			} else {
				enabled = false;
			}
		} else if (getWptsFromParent && parentWpt != null){
			// Reversed order maps entry 0 to the last child: with three children, wpts[0] is child
			// 2 and wpts[2] is child 0.
			wpts = new Transform[parentWpt.childCount];
			for (int index = 0; index < parentWpt.childCount; index++) {
				if(invertWptsOrder){
					wpts[index] = parentWpt.GetChild(parentWpt.childCount - index - 1);
				} else {
					wpts[index] = parentWpt.GetChild(index);
				}
			}
			SetupWtps();
			
		} else {
			enabled = false;
		}
		
	}
	
	private void SetupWtps(){
		// waypointOffset must be a valid index into wpts. With offset 2 the object first heads to
		// wpts[2], and the earlier waypoints are used only after a loop wraps.
		wpindx = waypointOffset;
		desiredPosition = wpts[wpindx].position;
		follow = true;
		transf = transform;
		transf.LookAt(desiredPosition);
		// The Y kept for dontChangeY is read here, before the optional snap below moves the
		// object.
		inicialPosition = new Vector3(transf.position.x, transf.position.y, transf.position.z);
		manager = EnemyManager.Instance;
		// Without this registration, OnUpdate is never called and the object does not move.
		manager.Add(this);

		// The index is not advanced after the snap. The next OnUpdate finds a distance of zero,
		// which is within wptPrecision, and moves on to the next waypoint.
		if(setPositoinToFirstWaypoint){
			transf.position = desiredPosition;
			int nextIndex = wpindx + 1;
			if(nextIndex < wpts.Length){
				transf.LookAt(wpts[nextIndex]);
			}
		}


	}

	public void OnUpdate (float deltaTime) {
		
		if(follow){
			// Motion always runs along the object's own forward axis, so with smooth rotation and
			// low damping the path curves toward the waypoint instead of going straight.
			if(Vector3.Distance(transf.position, desiredPosition) > wptPrecision){
				if(smoothRotation){
					Vector3 toTarget = desiredPosition - transf.position;
					lookRotation = Quaternion.LookRotation(toTarget);
					
					// Damp towards the target rotation
					transf.rotation = Quaternion.Slerp(transf.rotation, lookRotation, deltaTime * rotationDamping);
				} else {
					transf.LookAt(desiredPosition);
				}
				transf.Translate(Vector3.forward * speed * deltaTime);
				if(dontChangeY){
					// Only the height is reset after moving, so horizontal travel keeps its full
					// length.
					transf.position = new Vector3 (transf.position.x, inicialPosition.y, transf.position.z);
				}
			} else {
				wpindx++;
				
				if (wpindx >= wpts.Length) {
					if (loop) {
						wpindx = 0;
						desiredPosition = wpts [wpindx].position;
					} else {
                        Debug.Log("Arrived at destination");
                        // Only objects tagged DefendTarget send FollowerArrived, and
                        // DontRequireReceiver avoids an error when nothing handles it.
                        if (gameObject.tag.Equals("DefendTarget")) {
                            if (callbackAtArrival != null) {
                                callbackAtArrival.SendMessage("FollowerArrived", SendMessageOptions.DontRequireReceiver);
                            }
						}
						follow = false;
						onArrival.Invoke();
					}
				} else {
					desiredPosition = wpts[wpindx].position; 
				}
			}
		}
	}

	private void OnDestroy(){
		// manager is set only in SetupWtps, so an object that never set up its waypoints never
		// tries to unregister.
		if(wpts != null && wpts.Length > 0 && manager != null){
			manager.Remove(this);
		}
	}


}
