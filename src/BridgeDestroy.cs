/*
 * A CustomDeath variant for a collapsing structure: Die hides the intact mesh, turns piece
 * colliders into triggers and shows smoke, then WaitAndDie plays the collapse animation while
 * activating explosions one by one, each with a camera shake and an optional light flash.
 */
using UnityEngine;
using System.Collections;

public class BridgeDestroy : CustomDeath {

	public Transform[] mpieces;
	public GameObject[] explosions;
	public GameObject[] smokes;
	
	public FollowAirplane cam;
	
	public string animName;
	
	
	void Start(){
		if(useFlash)flash = FlashFogAmbLight.Instance;
	}
	
	void Update () {
		// Releasing key T triggers Die directly with speed 1.
		if(Input.GetKeyUp(KeyCode.T)){
			Die(1);
		}
	}
	
	public override void Die(float speed){
		this.speed = speed;
		baseMesh.SetActive(false);
		for(int n=0; n<mpieces.Length; n++){
			mpieces[n].GetComponent<Collider>().isTrigger = true;
		}
		
		for(int n=0; n<smokes.Length; n++){
			smokes[n].SetActive(true);
		}
		
		StartCoroutine("WaitAndDie");
	}
	
	protected override IEnumerator WaitAndDie(){
		
		GetComponent<Animation>()[animName].speed = 0.6f;
		float animlgt = GetComponent<Animation>()[animName].length;
		
		// Explosions are spaced by the clip length divided by their count, so a 6-second clip with
		// 3 explosions fires one every 2 seconds.
		float interval = animlgt / explosions.Length;
		GetComponent<Animation>().Play(animName);
		 
		for(int n=0; n<explosions.Length; n++){
			explosions[n].SetActive(true);
			if(flash) flash.Flash();
			cam.CameraShake(interval);
			yield return new  WaitForSeconds(interval);
		}
	}
}
