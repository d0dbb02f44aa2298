/*
 * Keeps a singleton pool of missiles and trails that are created in advance, so launches reuse
 * inactive objects and do not instantiate new ones. A launch takes the first pooled instance of
 * the requested type and adds it to liveMissiles. It then detaches the instance, places it at the
 * launcher's pose, activates it and gives it the next trail in round-robin order. FixedUpdate
 * calls OnUpdate on every live missile. BackToBuffer and BackToEnemyBuffer deactivate a missile
 * and return it to its type's list. Start creates all lists, so it must run before any launch or
 * return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissilePool : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; any later instance destroys its own GameObject.
	/// </summary>
	private static MissilePool instance;


	/// <summary>
	/// Both the step passed to OnUpdate by LazyUpdate and the wait between its ticks.
	/// </summary>
	private float interval = 0.05f;

	public GameObject simpleMissilePref;
	public GameObject multiPref;

	public GameObject rocketPref;

	public GameObject trailPref;

	public GameObject AGM_Pref;
	public GameObject bombPref;

	public GameObject enemySimplePref;

	/// <summary>
	/// Pool sizes used once in Start. When the matching list is empty, a launch finds nothing and
	/// returns without firing.
	/// </summary>
	private const int maxSimpleMissiles = 24;
	private const int maxMulti = 12;
	private const int maxTrails = 6;
	private const int maxRockets = 14;
	private const int maxAGM = 10;
	private const int maxBombs = 10;
	private const int maxEnemySimple = 10;

	/// <summary>
	/// Index of the next trail to hand out, cycling from 0 to maxTrails - 1. With six trails, the
	/// seventh launch reuses trail 0 while the first missile may still hold it.
	/// </summary>
	private int trailIndx;

	/// <summary>
	/// Each list holds only inactive instances ready to fire. Launching removes from the front and
	/// returning appends at the back.
	/// </summary>
	private List<MissileController> missiles;
	private List<MissileController> rockets;
	private List<MissileController> AGMs;
	private List<MissileController> bombs;
	private List<MultiMissileController> multiMissiles;
	private List<MissileTrail> trails;

	private List<MissileControllerAI> enemySimple;

	public enum Type 
	{
		SIMPLE, MULTI, BOMB, AGM, ROCKET, ENEMY_SIMPLE 
	};


	/// <summary>
	/// Missiles currently in flight, player and enemy alike. The enemy AI controllers are added
	/// here too, so they must derive from MissileController.
	/// </summary>
	private List<MissileController> liveMissiles;

	/// <summary>
	/// These are shared materials, so changing their texture offset affects every flame or trail
	/// that uses them at once.
	/// </summary>
	private Material sharedMat;
	private Material sharedTrailMat;

	public static MissilePool Instance
	{
		get{
			return instance;
		}
	}

	void Awake()
	{
		// The check runs before the static slot is claimed, so a duplicate never overwrites the
		// first pool.
		if (instance != null) {
			Object.Destroy(gameObject);
			return;
		}
		instance = this;
	}

	// Use this for initialization
	void Start () {

		GameObject go;

		liveMissiles = new List<MissileController> ();

		missiles = new List<MissileController> ();

		// Each instance starts at the pool's position, parented under the pool and deactivated
		// until launched.
		for (int i = 0; i < maxSimpleMissiles; i++) {
			go = Instantiate(simpleMissilePref, transform.position, Quaternion.identity) as GameObject;
			go.transform.parent = this.transform;
			missiles.Add(go.GetComponent<MissileController>());
			go.SetActive(false);
		}

		// Read from the first simple missile, so maxSimpleMissiles must be at least one and the
		// prefab's controller must reference a flame renderer.
		sharedMat = missiles [0].flameRenderer.sharedMaterial;

		rockets = new List<MissileController> ();
		for (int i = 0; i < maxRockets; i++) {
			go = Instantiate(rocketPref, transform.position, Quaternion.identity) as GameObject;
			go.transform.parent = this.transform;
			rockets.Add(go.GetComponent<MissileController>());
			go.SetActive(false);
		}


		trails = new List<MissileTrail> ();
		for(uint i = 0; i < maxTrails; i++)
		{
			go = Instantiate(trailPref, transform.position, Quaternion.identity) as GameObject;
			// Trails are not deactivated here. Each one is wrapped in a MissileTrail built from an
			// index, the instance and the pool transform.
			trails.Add(new MissileTrail(i, go, this.transform));
		}

		trailIndx = 0;
		sharedTrailMat = trails [0].transf.GetComponent<Renderer> ().sharedMaterial;

		multiMissiles = new List<MultiMissileController> ();
		for (int i = 0; i < maxMulti; i++) {
			go = Instantiate(multiPref, transform.position, Quaternion.identity) as GameObject;
			go.transform.parent = this.transform;
			multiMissiles.Add(go.GetComponent<MultiMissileController> ());
			go.SetActive(false);
		}


		AGMs = new List<MissileController> ();
		for (int i = 0; i < maxAGM; i++) {
			go = Instantiate(AGM_Pref, transform.position, Quaternion.identity) as GameObject;
			go.transform.parent = this.transform;
			AGMs.Add(go.GetComponent<MissileController>());
			go.SetActive(false);
		}

		bombs = new List<MissileController> ();
		for (int i = 0; i < maxBombs; i++) {
			go = Instantiate(bombPref, transform.position, Quaternion.identity) as GameObject;
			go.transform.parent = this.transform;
			bombs.Add(go.GetComponent<MissileController>());
			go.SetActive(false);
		}


		enemySimple = new List<MissileControllerAI> ();
		for (int i = 0; i < maxEnemySimple; i++) {
			go = Instantiate(enemySimplePref, transform.position, Quaternion.identity) as GameObject;
			go.transform.parent = this.transform;
			enemySimple.Add(go.GetComponent<MissileControllerAI>());
			go.SetActive(false);
		}
	}

	/// <summary>
	/// Alternative update driver: ticks every live missile by interval, waits interval seconds, and
	/// repeats forever.
	/// </summary>
	private IEnumerator LazyUpdate()
	{
		while(true)
		{
			for(int i = 0 ; i < liveMissiles.Count ; i ++)
			{
				liveMissiles[i].OnUpdate(interval);
			}
			yield return new WaitForSeconds(interval);
		}
	}

	/// <summary>
	/// Disabling the component stops FixedUpdate, so live missiles stop receiving OnUpdate.
	/// </summary>
	public void Disable(){
		enabled = false;
	}

	/// <summary>
	/// Time.deltaTime inside FixedUpdate returns the fixed timestep, so each live missile advances
	/// by one physics step per call.
	/// </summary>
	void FixedUpdate () {

		for(int i = 0 ; i < liveMissiles.Count ; i ++)
		{
			liveMissiles[i].OnUpdate(Time.deltaTime);
		}
	    
	}

	/// <summary>
	/// Every 0.05 s, adds 0.1 to both axes of the flame texture offset, producing a diagonal
	/// scroll, and resets the counter to 0 once it exceeds 1.
	/// </summary>
	private IEnumerator SharedMatAnim()
	{
		Vector2 offset = Vector2.one;
		float counter = 0;
		float interval = 0.05f;

		while(true)
		{
			yield return new WaitForSeconds(interval);
			counter += interval * 2f;

			if(counter > 1f)
			{
				counter = 0;
			}
			offset.x = offset.y = counter;
			sharedMat.SetTextureOffset("_MainTex",offset);
		}

	}

	/// <summary>
	/// Every 0.01 s, moves the trail texture offset by 0.03 toward negative x and wraps the counter
	/// once it exceeds 1. The local interval hides the field of the same name.
	/// </summary>
	private IEnumerator SharedTrailMatAnim()
	{

		Vector2 offset = Vector2.zero;
		float counter = 0;
		float interval = 0.01f;

		while(true)
		{
			yield return new WaitForSeconds(interval);
			counter += interval*3;
			
			if(counter > 1f)
			{
				counter = 0;
			}

			offset.x = -counter;
			sharedTrailMat.SetTextureOffset("_MainTex",offset);
		}
	}


	/// <summary>
	/// The missile is first removed from liveMissiles so it is no longer updated, then deactivated
	/// and appended to its type's list. A MULTI missile must really be a MultiMissileController, or
	/// the cast throws.
	/// </summary>
	public void BackToBuffer(MissileController missile)
	{
		liveMissiles.Remove (missile);
		missile.gameObject.SetActive (false);
		switch(missile.type)
		{

		case Type.SIMPLE:
			missiles.Add(missile);
			break;
			
		case Type.MULTI:
			multiMissiles.Add((MultiMissileController)missile);
			break;
			
		case Type.BOMB:
			bombs.Add(missile);
			break;
			
		case Type.AGM:
			AGMs.Add(missile);
			break;
			
		case Type.ROCKET:
			rockets.Add(missile);
			break;
			
		}
	}
	
	/// <summary>
	/// Same steps as BackToBuffer for enemy missiles; only ENEMY_SIMPLE is put back in a list.
	/// </summary>
	public void BackToEnemyBuffer(MissileControllerAI missile)
	{
		liveMissiles.Remove (missile);
		missile.gameObject.SetActive (false);
		switch(missile.type)
		{
		case Type.ENEMY_SIMPLE:
			enemySimple.Add(missile);
			break;
			
		}
		
	}


	/// <summary>
	/// The pool's AudioSource plays on every call, including when the pool is empty and nothing
	/// fires. ENEMY_SIMPLE matches no case, so m stays null and the method returns.
	/// </summary>
	public void PlayerLaunch(Type type, Transform launcher, Transform target, float speed)
	{

		GetComponent<AudioSource> ().Play ();
		MissileController m = null;
		switch(type)
		{
			
		case Type.SIMPLE:
			if(missiles.Count > 0)
			{
				m = missiles[0];
				missiles.RemoveAt(0);
			}
				break;
			
			case Type.MULTI:
			if(multiMissiles.Count > 0)
			{
				m = multiMissiles[0];
			    multiMissiles.RemoveAt(0);
			}
			break;
			
		case Type.BOMB:
			if(bombs.Count > 0)
			{
				m = bombs[0];
				bombs.RemoveAt(0);
			}
			break;
			
		case Type.AGM:
			if(AGMs.Count > 0)
			{
				m = AGMs[0];
				AGMs.RemoveAt(0);
			}
			break;
			
		case Type.ROCKET:
			if(rockets.Count > 0)
			{
				m = rockets[0];
				rockets.RemoveAt(0);
			}
			break;
			
		}

		if (m == null) {
			return;
		}

		// Registered as live before Launch so the next FixedUpdate already drives it.
		liveMissiles.Add (m);

		Launch (m, launcher, target, speed);
	}



	/// <summary>
	/// Takes from the enemy pool and places the missile as Launch does. It uses the same
	/// round-robin trail index as player launches.
	/// </summary>
	public void EnemyLaunch(Type type, Transform launcher, Transform target, float speed)
	{
		MissileControllerAI m = null;

		switch (type) {
		case Type.ENEMY_SIMPLE:
			if(enemySimple.Count > 0)
			{
				m = enemySimple[0];
				enemySimple.RemoveAt(0);
			}

			break;

		}

		if (m == null) {
			return;
		}

		liveMissiles.Add (m);

		Transform transf = m.transf;
		// Detached from the pool so the missile moves in world space and not relative to the pool.
		transf.parent = null;
		transf.position = launcher.position;
		transf.rotation = launcher.rotation;
		m.gameObject.SetActive (true);

		// The object is activated before Starter, which receives the target, the current trail and
		// the speed.
		m.Starter(target, trails[trailIndx], speed);

		trailIndx++;
		if(trailIndx >= maxTrails)
		{
			trailIndx = 0;
		}

	}


	//launching the missile :)
	private void Launch(MissileController m, Transform launcher, Transform target, float speed)
	{

		// Detaches the missile, copies the launcher's world position and rotation, activates it,
		// starts it with the current trail, then advances the trail index with wraparound.
		Transform transf = m.transf;
		transf.parent = null;
		transf.position = launcher.position;
		transf.rotation = launcher.rotation;
		m.gameObject.SetActive (true);

		m.Starter(target, trails[trailIndx], speed);
		
		trailIndx++;
		if(trailIndx >= maxTrails)
		{
			trailIndx = 0;
		}


	}



}
