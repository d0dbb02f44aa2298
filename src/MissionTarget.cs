/*
 * Start runs as a coroutine that resets hit points and caches the death, renderer and AI
 * components, taking a Bunker when there is no EnemyAI. A boss then waits 0.5 seconds before
 * adding its HUD life bar.
 */
using UnityEngine;
using System.Collections;

public class MissionTarget : DamageReceiver {
	
	// Use this for initialization
	IEnumerator Start () {
		
		hitPointsLeft = hitPoints;
		customDeath = GetComponent<CustomDeath>();
		objRenderer = gameObject.GetComponentInChildren<Renderer>();
		ai = GetComponent<EnemyAI>();
		if(ai == null){
			ai = GetComponent<Bunker>();
		}
		
		if(isBoss){
			yield return new WaitForSeconds(0.5f);
			HUD.Instance.CreateTgtLifeBar(ai.enemyName);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Destroyed(){
	}
	
	
}
