/*
 * Keeps a ground marker where a bomb would be aimed. Each physics step, while the current weapon
 * is a bomb, it casts straight down from a point 500 units above and distance ahead of the
 * Player-tagged object and puts the marker on the hit. BombController reads it through
 * AimPosition.
 */
using UnityEngine;

public class BombAimController : MonoBehaviour {

	public Transform aimPointprefab;
	public float distance;
	public LayerMask mask;

	static BombAimController instance;

	Transform aimPoint;
	GameObject centerObject;
	float g;

	Vector3 levelPos;

	public static BombAimController Instance {
		get {
			return instance;
		}
	}

	public Vector3 AimPosition {
		get {
			return aimPoint.position;
		}
	}

	void Awake ()
	{

		// Only the first instance is stored; a later one keeps running, but Instance still points
		// to the first.
		if (instance != null)
			return;
		
		instance = this;
	}

	// Use this for initialization
	void Start () {
		g = -Physics.gravity.y;

		aimPoint = Instantiate (aimPointprefab, transform.position,transform.rotation) as Transform;
		aimPoint.parent = transform;
		aimPoint.gameObject.SetActive (false);

		centerObject = GameObject.FindGameObjectWithTag ("Player");
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		if (AirplaneCombat.Instance.CurrentMissile.type != MissileType.Bomb) {
			aimPoint.gameObject.SetActive (false);
			return;
		} 

		//level
		levelPos = centerObject.transform.TransformPoint(new Vector3 (0, 500, distance));
		RaycastHit floorHit;
		// On a miss against mask the marker keeps its previous position.
		if (Physics.Raycast (levelPos, -Vector3.up, out floorHit, Mathf.Infinity, mask)) {
			aimPoint.position = floorHit.point;

		}


		aimPoint.rotation = Quaternion.Euler(0, aimPoint.rotation.eulerAngles.y, 0);

		aimPoint.gameObject.SetActive (true);

	}


}
