/*
 * A CustomDeath variant that plays a sinking animation on the intact mesh, sets off one pooled
 * explosion and, after the clip's length, destroys this object's parent.
 */
using UnityEngine;
using System.Collections;

public class ShipSink : CustomDeath {
	public GameObject rootGameObject;
	
	public string animName ;
	
	void Start(){
		
	}
	
	void Update(){
		
	}
	
	public override void Die(float speed){
		this.speed = speed;
		baseMesh.GetComponent<Animation>().Play(animName);
		StartCoroutine("WaitAndDie");
	}
	
	protected override IEnumerator WaitAndDie(){
	
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		
		// Waits exactly one clip length so the parent is removed when the sinking animation ends.
		yield return new  WaitForSeconds(baseMesh.GetComponent<Animation>()[animName].length);
		
		Destroy(transform.parent.gameObject);
	}
}
