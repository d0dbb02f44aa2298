/*
 * Swaps an object's intact mesh for physics-driven debris when Die is called. The base mesh and
 * collider are turned off, a pooled explosion plays, and each Debris piece is shown and pushed
 * with random torque and forward force. After destroyTime, each piece explodes and is removed one
 * second apart, and then the object itself is destroyed. Subclasses override Die and WaitAndDie.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Settings for one debris piece; pieces with staticExplosion set are shown but receive no forces.
/// </summary>
[System.Serializable]
public class Debris{
	public GameObject piece;
	public bool staticExplosion;
	public ExplosionPool.ExplosionType explosionType;
	public float torque;
	public Vector3 torqueRot;
	public float force;
	public Vector3 forceDir;
}

public class CustomDeath : MonoBehaviour {
	
	public GameObject baseMesh;
	public Debris[] pieces;
	
	public float destroyTime = 5f;
	public ExplosionPool.ExplosionType explosionType;
	public bool useFlash;
	
	protected float speed;
	protected FlashFogAmbLight flash;
	
	/// <summary>
	/// Pieces start hidden so that only baseMesh shows until Die.
	/// </summary>
	void Start () {
		foreach(Debris d in pieces){
			d.piece.SetActive(false);
		}
		
		if(useFlash)flash = FlashFogAmbLight.Instance;
		
	}
	
	public virtual void Die(float speed){
		this.speed = speed;
		baseMesh.SetActive(false);
		GetComponent<Collider>().enabled = false;
		StartCoroutine("WaitAndDie");
	}
	
	protected virtual IEnumerator WaitAndDie(){
	
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		foreach(Debris d in pieces){
			d.piece.SetActive(true);
			if(d.staticExplosion)continue;
			float rnd = Random.Range(-d.torque, d.torque);
			d.piece.GetComponent<Rigidbody>().AddRelativeTorque( d.torqueRot * rnd, ForceMode.Impulse);
			// The caller's speed is added to each piece's force, so force 10 at speed 30 gives an
			// impulse of 40 along forceDir.
			d.piece.GetComponent<Rigidbody>().AddRelativeForce( d.forceDir * (d.force + speed), ForceMode.Impulse );
		}
		
		if(flash) flash.Flash();
		
		// With destroyTime at zero or below, the debris and the object stay in the scene.
		if(destroyTime > 0){
		yield return new  WaitForSeconds(destroyTime);
		
		foreach(Debris d in pieces){
			ExplosionPool.Instance.Explode(d.explosionType, d.piece.transform.position);
			Destroy(d.piece);
			yield return new  WaitForSeconds(1f);
		}
		
		Destroy(gameObject);
		}
	}
}
