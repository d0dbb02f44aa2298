/*
 * A singleton that keeps a fixed pool of explosion effects per type, three simple and two huge,
 * created at Start. Explode reuses the pool round robin: the oldest instance of that type is
 * stopped and replayed at the new position, so a fourth simple explosion cuts the first one short.
 */
using UnityEngine;

public class ExplosionPool : MonoBehaviour {

	public enum ExplosionType{
		simple = 0,
		huge
	}
	
	private static ExplosionPool instance;
	public GameObject simpleExp;
	public GameObject hugeExp;
	
	private const uint maxSimple = 3;
	private const uint maxHuge = 2;

	private uint simpleIndx = 0;
	private uint hugeIndx = 0;
	
	private ExplosionController[] simplePool;
	private ExplosionController[] hugePool;
	
	private uint currentExp;

	public static ExplosionPool Instance{
		get{	return instance; }
	}
	
	void Awake(){
		if(instance != null){
			Destroy(gameObject);
		}
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		simplePool = new ExplosionController[maxSimple];
		GameObject go = null;
		Vector3 pos = transform.position;
		for(uint n=0; n<maxSimple; n++){
			go = (GameObject)Instantiate(simpleExp, Vector3.zero, Quaternion.identity);
			simplePool[n] = go.GetComponent<ExplosionController>();
		}
		
		hugePool = new ExplosionController[maxHuge];
		for(uint n=0; n<maxHuge; n++){
			go = (GameObject)Instantiate(hugeExp, Vector3.zero, Quaternion.identity);
			hugePool[n] = go.GetComponent<ExplosionController>();
		}
	}
	
	/// <summary>
	/// The pools must be filled by Start before this is called.
	/// </summary>
	public void Explode(ExplosionType expType, Vector3 position){
		switch(expType){
			case ExplosionType.simple:
				simplePool[simpleIndx].Stop();
				simplePool[simpleIndx].Play(position);
				simpleIndx++;
				// Wraps the index so the simple pool cycles 0, 1, 2, 0.
				if(simpleIndx >= maxSimple)simpleIndx = 0;
				break;
			case ExplosionType.huge:
				hugePool[hugeIndx].Stop();
				hugePool[hugeIndx].Play(position);
				hugeIndx++;
				if(hugeIndx >= maxHuge)hugeIndx = 0;
				break;
		}
	}
}
