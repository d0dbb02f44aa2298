/*
 * Drives two animated objects, inner and outer, that counter-rotate about their forward axes at 10
 * degrees per second. Their shared animation plays at a speed that SetSpeed maps from a 0..1
 * value, or that AddSpeed changes directly. The first instance is kept in the static instance
 * field.
 */
using UnityEngine;

public class MovementEffect : MonoBehaviour {

	public static MovementEffect instance;

	public GameObject inner;
	public GameObject outer;
	public string animName;
	
	public float startSpeed = 1f;
	public float maxSpeed = 3f;
	
	private Transform innerT;
	private Transform outterT;
	
	public static MovementEffect Instance{
		get{ return instance; }
	}
	
	/// <summary>
	/// A second instance destroys its own GameObject and leaves the static reference to the first.
	/// </summary>
	void Awake(){
		if(instance != null){
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	void Start(){
		innerT = inner.transform;
		outterT = outer.transform;
		
		inner.GetComponent<Animation>()[animName].speed = startSpeed;
		outer.GetComponent<Animation>()[animName].speed = startSpeed;
	}
	
	public void SetSpeed(float spd){
		// 0 gives startSpeed and 1 gives maxSpeed; with the defaults of 1 and 3, 0.5 gives 2. Lerp
		// clamps its input to 0..1.
		float speed = Mathf.Lerp(startSpeed, maxSpeed, spd);
		inner.GetComponent<Animation>()[animName].speed = speed;
		outer.GetComponent<Animation>()[animName].speed = speed;
	}
	
	public void AddSpeed(float spd){
		// Adds without clamping, so repeated calls can push the speed past maxSpeed.
		inner.GetComponent<Animation>()[animName].speed += spd;
		outer.GetComponent<Animation>()[animName].speed += spd;
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 dir = Vector3.forward * Time.deltaTime * 10;
		
		innerT.Rotate(dir);
		outterT.Rotate(-dir);
	}
}
