/*
 * While the player stays in this trigger, it shows a warning, plays a sound and launches a missile
 * near the player every shootInterval seconds, each with an incoming message. Leaving the trigger
 * stops the shooting, warning and sound.
 */
using UnityEngine;
using System.Collections;

public class OnTriggerMissile : MonoBehaviour {

	public GameObject missile;
	public Vector3 launchPos;
	public float shootInterval;
	public MessageGroup warningMsg, incomingMsg;

	private Transform target;

	void Start ()
	{
		target = MoverController.Instance.transform;
		warningMsg.CreateMessages ();
		incomingMsg.CreateMessages ();

	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) 
	{
		if(other.CompareTag("Player"))
		{
			AvatarPlayback.Instance.Play(warningMsg.NextMessage());
			HUD.Instance.ConstantWarning();
			GetComponent<AudioSource>().Play();
			StartCoroutine("KeepShooting");
		}
	}

	void OnTriggerExit(Collider other) 
	{
		if(other.CompareTag("Player"))
		{
			StopCoroutine("KeepShooting");
			HUD.Instance.StopConstantWarning();
			GetComponent<AudioSource>().Stop();
		}
	}

	IEnumerator KeepShooting()
	{
		Player player = Player.Instance;
		Debug.Log("player.Id "+player.Id);
		// Keeps firing until the current mission is marked successful; when the plane's life drops
		// to zero the sound stops and the coroutine is stopped by name.
		while(player.currentMission.success == false)
		{
			yield return new WaitForSeconds(shootInterval);
			AvatarPlayback.Instance.Play(incomingMsg.NextMessage());
			Shoot();
			if(AirplaneMotion.Instance.life <= 0){
				GetComponent<AudioSource>().Stop();
				StopCoroutine("KeepShooting");
			}
		}
		GetComponent<AudioSource>().Stop();
	}

	void Shoot()
	{
		// Offsets along world axes, not the target's facing: launchPos.y is added to height,
		// launchPos.z to world z, and x varies randomly within plus or minus launchPos.x. For
		// example, (10, 50, 200) spawns 50 up, 200 along z and up to 10 to either side.
		Vector3 missilePos = new Vector3(target.position.x, target.position.y + launchPos.y,target.position.z + launchPos.z);
		missilePos.x += Random.Range(-launchPos.x, launchPos.x);
		Instantiate(missile, missilePos, target.rotation);
	}
}
