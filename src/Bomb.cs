/*
 * Drives a pooled bomb. After release it falls under physics for two seconds, then follows a
 * quadratic Bezier curve to the target, or to a raycast point ahead, taking distance divided by
 * speed seconds. It explodes on trigger contact or when the curve ends. Impact damages tagged
 * enemies in a sphere, and Detonate calls Disable two seconds later. Its top-down camera shares a
 * one-at-a-time slot with the air-to-ground missile through the static lastActive references.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MissileController {

	public Transform camObj;
	public int camHeigth;
	public float explosionRadius;
	public string animName;
	public GameObject animObj;
	public AudioClip launchSound;
	public Easings.Functions easeFunc;

	float speed;
	float timeToHit;
	bool follow;
	bool freeFall;

	public static Bomb lastActive;
	NormProgressFixedTime _normProgress;
	Vector3 _startPos, _midPos, _endPos;
	Vector3 _startVel;

	bool exploded;

	Transform _transf;

	//Starter at AmmoPool
	override public void Starter(Transform target, MissileTrail trail, float speed){
		
		// Reset first because a pooled bomb keeps the flag from its last use, and SetNormPos,
		// DropOut and Impact all check it.
		exploded = false;

		missile.SetActive (true);
		this.speed = speed;

		this.target = target;

		_transf = transform;

		StartCoroutine ("DropOut");

		if(lastActive)
			lastActive.DisableCamera();

		if (AirToGroundController.lastActive) {
			AirToGroundController.lastActive.DisableCamera ();
		}
		
		lastActive = this;

		//--- With Target ---
		if (target == null) {
			// Without a target the bomb still falls and flies to a raycast point, but no camera is
			// shown.
			camObj.gameObject.SetActive (false);
			return;
		}
		//------------
		camObj.parent = null;
		// The camera is unparented so that it stays fixed camHeigth units above the target,
		// looking straight down, until DisableCamera parents it again.
		camObj.transform.position = target.position;
		camObj.transform.position += Vector3.up*camHeigth;
		camObj.eulerAngles = new Vector3(90, 0, 0);
		camObj.gameObject.SetActive(true);
		//--------------
	}

	void CalculateTrajectory() {

		MoverController mover = MoverController.Instance;

		float s = speed;
		Vector3 g = Physics.gravity;

		_startVel = mover.SpeedMs * mover.transform.forward;

		_startPos = _transf.position;

		if(target != null)
			_endPos = target.position;
		else
			_endPos = GetRayEndPosition(mover.transform.forward.normalized);

		//direcão
		Vector3 totalDir = (_endPos - _startPos).normalized;

		//distancia
		float dist =  Vector3.Distance(_startPos, _endPos);

		//tempo
		timeToHit = dist/s;
		float halfTime = timeToHit*0.5f;

		//middle pos
		_midPos = _startPos + totalDir*s*halfTime;
		// The control point is the chord midpoint plus gravity times halfTime squared. For
		// example, 1000 units at speed 200 give timeToHit 5 and halfTime 2.5, so with gravity
		// -9.81 the point sits about 61 units below the midpoint.
		_midPos += g*halfTime*halfTime;


		// Clamps the control point so that it is never lower than the end point.
		if (_midPos.y < _endPos.y)
			_midPos.y = _endPos.y;

		// The progress component is added only once per bomb, so a reused bomb just gets a new
		// time and a restart.
		SetupNormProgress ();

		_normProgress.time = timeToHit;

		_normProgress.Begin (false);
	}

	/// <summary>
	/// Casts up to 3000 units only against this object's own layer. On a miss it takes the point
	/// 3000 units ahead of the start and drops it to y 0.
	/// </summary>
	Vector3 GetRayEndPosition(Vector3 dir) {
		RaycastHit hit;
		float maxDist = 3000f;

		bool rayhit = Physics.Raycast (_transf.position, dir, out hit, maxDist, 1 << gameObject.layer);

		if (rayhit)
			return hit.point;

		//else
		Vector3 endPosition = _startPos + dir*maxDist;
		endPosition.y = 0;

		return endPosition;
	}


	void CalcTrajectoryWithTarget() {
	}

	void SetupNormProgress () {

		if (_normProgress != null)
			return;
		
		_normProgress = gameObject.AddComponent<NormProgressFixedTime> ();
		_normProgress.SetupEvents ();

		_normProgress.onChanged.AddListener (SetNormPos);

		_normProgress.onReachedOne.AddListener (Impact);
	}

	void SetNormPos(float t) {
		
		if (exploded)
			return;
		
		// Quadratic Bezier (1-t)²·start + 2t(1-t)·mid + t²·end: t 0 gives the start, and t 1 gives
		// the end, where onReachedOne calls Impact.
		float iT = 1 - t;
		Vector3 p = _startPos*iT*iT + 2*_midPos*t*iT + _endPos*t*t;

		_transf.position = p;
	}

	/// <summary>
	/// Releases the bomb at the player's current velocity under gravity and starts the animation
	/// after 0.5 s. After 2 s in total it becomes kinematic so that the curve can take over; a bomb
	/// that exploded meanwhile only hides its camera a second later.
	/// </summary>
	IEnumerator DropOut(){

		//Force the start of The Sound without delay
		AudioSource aSource = GetComponent<AudioSource> ();
		aSource.clip = launchSound;
		aSource.Play ();

		Rigidbody rigid = GetComponent<Rigidbody> ();
		GetComponent<AudioSource> ().clip = launchSound;
		GetComponent<AudioSource> ().Play ();
		
		Animation anim = animObj.GetComponent<Animation> ();

		anim.Stop ();
		anim.Rewind ();
		anim [animName].time = 0;

		rigid.useGravity = true;
		rigid.isKinematic = false;


		rigid.velocity = MoverController.Instance.GetComponent<Rigidbody> ().velocity;
		yield return new WaitForSeconds (0.5f);
		anim.Play (animName);
		yield return new WaitForSeconds (1.5f);

		rigid.useGravity = false;
		rigid.isKinematic = true;


		if (exploded) {
			yield return new WaitForSeconds (1f);
			DisableCamera ();
		} else {
			CalculateTrajectory ();
		}

	}

	public override void OnUpdate(float deltaTime) {
	}


	void OnTriggerEnter(Collider other) {
		Impact ();
	}

	void Impact() {

		// Both the trigger and the end of the curve call this, so the flag keeps the explosion to
		// one.
		if (exploded)
			return;

		exploded = true;

		// Disabling progress stops onChanged from moving the bomb after impact.
		if (_normProgress != null) {
			_normProgress.enabled = false;
		}

		Animation anim = animObj.GetComponent<Animation>();

		if(anim)
			anim[animName].time = 0;
		anim.Stop ();

		Vector3 newPos = transform.position;
		newPos.y -= 5;
		Collider[] colliders = Physics.OverlapSphere(newPos, explosionRadius);
		for (int i = 0; i < colliders.Length; i++) {
			if (colliders [i].CompareTag ("Enemy")) {
				// The component is used without a check, so every collider tagged Enemy within
				// range needs a DamageReceiver.
				colliders [i].gameObject.GetComponent<DamageReceiver> ().ApplyDamage (damage);
			}
		}

		StartCoroutine ("Detonate");
	}

	IEnumerator Detonate() {
		missile.SetActive (false);
		ExplosionPool.Instance.Explode (ExplosionPool.ExplosionType.huge, transf.position);

		// Keeps the camera on the explosion for two seconds before it is put back and Disable is
		// called.
		yield return new WaitForSeconds (2f);

		DisableCamera ();
		Disable();

		Debug.Log ("Returned Bomb"); 
	}

	/// <summary>
	/// Parents the camera under the bomb at zero offset so that it travels with the pooled object,
	/// then hides it.
	/// </summary>
	public void DisableCamera() {
		camObj.parent = transf;
		camObj.localPosition = Vector3.zero;
		camObj.gameObject.SetActive (false);
	}

}
