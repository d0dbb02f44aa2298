using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every missile and bomb. Starter launches it at a target (or straight ahead when the
/// target is null); each step OnUpdate speeds it up to <c>maxSpeed</c>, turns it towards the target
/// until it is within <c>minAimDistance</c> of it, and moves it forward. One that the game
/// instantiates and leaves without Starter (FrigateAI, OnTriggerMissile) flies ahead by itself.
/// Touching something of the other side, or coming within <c>hitDistance</c> of the target, is a
/// hit (TargetHit); after <c>lifeTime</c> seconds without a hit it is spent. Either way it stops
/// (OnStop) and is put away (Disable): back to MissilePool, or destroyed when the scene has no pool;
/// one that flew by itself is destroyed.
/// </summary>
public class MissileController : MonoBehaviour {

	/// <summary>The missile's body, shown while it flies.</summary>
	public GameObject missile;
	public Renderer flameRenderer;
	public GameObject explosionPrefab;

	public MissilePool.Type type;

	/// <summary>Damage sent as ApplyDamage to what it hits; an int so that every receiver's
	/// ApplyDamage (int or float) accepts it.</summary>
	public int damage = 100;
	public float maxSpeed = 400f;
	public float acceleration = 200f;
	/// <summary>Degrees per second the missile turns towards its target.</summary>
	public float turnSpeed = 90f;
	public float minAimDistance = 50f;
	public float hitDistance = 10f;
	public float lifeTime = 8f;

	[HideInInspector] public Transform target;
	[HideInInspector] public GameObject Owner;
	[HideInInspector] public Transform transf;
	[HideInInspector] public float currentSpeed;
	[HideInInspector] public float sqrMinAimDistance;
	[HideInInspector] public bool stop = true;

	MissileTrail trail;
	// Set by the pool's launch (the three-argument Starter): the pool moves the missile then.
	bool pooled;

	protected virtual void Awake() {
		transf = transform;
		if (flameRenderer == null)
			flameRenderer = GetComponentInChildren<Renderer>();
	}

	/// <summary>
	/// Launch from MissilePool: the missile carries the trail, then starts as Starter(target, speed).
	/// </summary>
	public virtual void Starter(Transform target, MissileTrail trail, float speed) {
		pooled = true;
		if (missile != null)
			missile.SetActive(true);

		this.trail = trail;
		if (trail != null && trail.transf != null) {
			trail.transf.parent = transf;
			trail.transf.localPosition = Vector3.zero;
			trail.transf.localRotation = Quaternion.identity;
			trail.Play();
		}

		Starter(target, speed);
	}

	public virtual void Starter(Transform target, float speed) {
		this.target = target;
		currentSpeed = speed;
		sqrMinAimDistance = minAimDistance * minAimDistance;
		stop = false;

		StopCoroutine("LifeControl");
		StartCoroutine("LifeControl");
	}

	// Set at Start when nothing launched the missile: it flies straight ahead by itself.
	bool unlaunched;

	void Start() {
		// A bomb comes only from the pool, though its own Starter does not mark it pooled.
		if (stop && !pooled && !(this is Bomb)) {
			unlaunched = true;
			stop = false;
			StartCoroutine("LifeControl");
		}
	}

	void FixedUpdate() {
		// Missiles launched from the pool are moved by the pool.
		if (!pooled)
			OnUpdate(Time.deltaTime);
	}

	public virtual void OnUpdate(float deltaTime) {
		if (stop)
			return;

		currentSpeed = Mathf.MoveTowards(currentSpeed, maxSpeed, acceleration * deltaTime);
		float step = currentSpeed * deltaTime;

		if (target != null && target.gameObject.activeInHierarchy) {
			Vector3 toTarget = target.position - transf.position;
			float sqrDist = toTarget.sqrMagnitude;

			float reach = Mathf.Max(hitDistance, step);
			if (sqrDist <= reach * reach) {
				Hit(target.gameObject);
				return;
			}

			if (sqrDist > sqrMinAimDistance) {
				Quaternion look = Quaternion.LookRotation(toTarget);
				transf.rotation = Quaternion.RotateTowards(transf.rotation, look, turnSpeed * deltaTime);
			}
		}

		transf.position += transf.forward * step;
	}

	void OnTriggerEnter(Collider other) {
		if (stop || IsFriendly(other.transform))
			return;
		Hit(other.gameObject);
	}

	/// <summary>
	/// The launcher's side is never hit: the owner, and objects tagged like the side that fired it
	/// (the enemies fire MissileControllerAI missiles, whatever they aim at; the player the
	/// others), as well as bullets.
	/// </summary>
	bool IsFriendly(Transform other) {
		if (Owner != null && other.IsChildOf(Owner.transform))
			return true;

		bool enemyMissile = this is MissileControllerAI;
		for (Transform t = other; t != null; t = t.parent) {
			if (t.CompareTag("tiro"))
				return true;
			if (enemyMissile && t.CompareTag("Enemy"))
				return true;
			if (!enemyMissile && (t.CompareTag("Player") || t.CompareTag("DestructiveCollider")))
				return true;
		}
		return false;
	}

	void Hit(GameObject hitObj) {
		if (stop)
			return;
		TargetHit(transf.position, transf.rotation, hitObj);
		End();
	}

	IEnumerator LifeControl() {
		yield return new WaitForSeconds(lifeTime);
		if (!stop) {
			End();
		}
	}

	/// <summary>
	/// Stops the missile and puts it away; one that flew by itself has no target or pool to go back to.
	/// </summary>
	void End() {
		if (unlaunched) {
			stop = true;
			Destroy(gameObject);
			return;
		}
		OnStop();
		Disable();
	}

	/// <summary>
	/// Explodes where it hit and sends its damage to the hit object and its parents.
	/// </summary>
	protected virtual void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj) {
		if (explosionPrefab != null) {
			Instantiate(explosionPrefab, pos, rot);
		} else if (ExplosionPool.Instance != null) {
			ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.simple, pos);
		}

		if (hitObj != null) {
			hitObj.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Stops flying and lets go of the trail, which stays where it is and fades.
	/// </summary>
	protected virtual void OnStop() {
		stop = true;
		StopCoroutine("LifeControl");
		if (trail != null) {
			if (trail.transf != null)
				trail.transf.parent = null;
			trail.Stop();
			trail = null;
		}
	}

	protected virtual void Disable() {
		if (MissilePool.Instance != null) {
			MissilePool.Instance.BackToBuffer(this);
		} else {
			Destroy(gameObject);
		}
	}
}
