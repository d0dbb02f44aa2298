/*
 * Moves a pooled bullet straight ahead on each OnUpdate call. It returns the bullet to the enemy
 * or player pool once it is beyond maxDist from its start, or on its first trigger contact after
 * applying damage. stop blocks movement and further hits until the next StartedAt.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {

	public float bulletSpeed;
	public float maxDist;
	public float damage;
	Vector3 targetPos;
	string targetName; 
	Vector3 startPosition;
	public bool stop=false;

	//Versão nova
	public BulletType bulletType;
	public Transform transf;


	// Use this for initialization
	void Awake ()
	{
		transf = transform;	
	}

	public void StartedAt(Vector3 pos,Quaternion rot) { 
		stop = false;
		startPosition = new Vector3(pos.x,pos.y,pos.z);

		transf.position = pos;
		transf.rotation = rot;

		// Rolls the bullet 0 to 179 degrees around its flight axis (the integer range excludes
		// 180), which leaves its path unchanged.
		transf.Rotate (Vector3.forward * Random.Range(0,180));
	}

	//New Bullet Server
	public void OnUpdate(float deltaTime){

		if (stop) {
			return;
		}

		transf.Translate (Vector3.forward * bulletSpeed * deltaTime);

		if(Vector3.Distance(transf.position, startPosition) > maxDist) { 

			if (bulletType == BulletType.Enemy) {
				AmmoPool.Instance.PushEnemyBullet (this);
			} else if (bulletType == BulletType.Player) {
				AmmoPool.Instance.PushPlayerBullet (this);
			}
		}
	}

	void OnTriggerEnter(Collider other) {

		if (stop) {
			return;
		}

		// DestructiveCollider contacts damage the player's airplane through AirplaneMotion;
		// anything else is damaged only if it has a DamageReceiver.
		if (other.CompareTag ("DestructiveCollider")) {
			
			AirplaneMotion.Instance.ApplyDamage (damage);
			AirplaneMotion.Instance.MetalHit ();
			AmmoPool.Instance.PlayHitSound ();
		
		}
		else {
			DamageReceiver receiver = other.GetComponent<DamageReceiver> ();
			if (receiver != null) {
				receiver.ApplyDamage (damage);
			}
		}

		stop = true;

		if (bulletType == BulletType.Enemy) {
			AmmoPool.Instance.PushEnemyBullet (this);
		} else if (bulletType == BulletType.Player) {
			AmmoPool.Instance.PushPlayerBullet (this);
		}

	}

}
