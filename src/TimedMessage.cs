/*
 * Localizes its message by tag, from the global strings or from the current mission, and passes it
 * to AvatarPlayback.Play after time seconds, where a non-priority message is dropped if others are
 * queued.
 */
using UnityEngine;
using System.Collections;

public class TimedMessage : MonoBehaviour {

	public AvtMessage message;

	public bool useGlobalString;

	public float time;

	// Use this for initialization
	void Start () {
		if (useGlobalString)
			message.msg = Localization.GlobalStr (message.tag);
		else {
			message.msg = MissionManager.Instance.currentMission.GetLocalizedMsg (message.tag);
		}
		AvatarPlayback.Instance.CreateMessage(message);

		StartCoroutine ("WaitToPlay");
	}


	IEnumerator WaitToPlay() {
		yield return new WaitForSeconds (time); 
		AvatarPlayback.Instance.Play (message);
	}


}
