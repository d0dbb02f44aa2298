/*
 * Plays a fixed list of avatar messages in order through AvatarPlayback, waiting each message's
 * duration before the next and firing onFinished after the last. Start fills every message's text
 * from the current mission by its tag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class AvatarSequenceMessage : MonoBehaviour {

	public AvtMessage[] messages;

	public UnityEvent onShow;
	public UnityEvent onFinished;

	protected int currIndex;

	void Start () {
		for (int i = 0; i < messages.Length; i++) {
			string msgString = MissionManager.Instance.currentMission.GetLocalizedMsg (messages [i].tag);
			messages [i].msg = msgString;
		}
	}

	public void Show() {
		currIndex = 0;
		AvatarPlayback.Instance.StopAll ();
		StartCoroutine ("Showing");
	}

	/// <summary>
	/// Advances at once; calling it when the list has already finished fires onFinished again.
	/// </summary>
	public void Skip() {
		StopCoroutine ("Showing");
		AvatarPlayback.Instance.StopAll ();
		ShowNext ();
	}

	IEnumerator Showing() {

		onShow.Invoke ();

		AvatarPlayback.Instance.Play (messages [currIndex]);

		yield return new WaitForSeconds (messages [currIndex].duration);

		ShowNext ();
	}

	void ShowNext() {
		currIndex++;

		if (currIndex >= messages.Length) {
			Finished ();
			return;
		}

		StartCoroutine ("Showing");
	}

	void Finished() {
		onFinished.Invoke ();
	}
}
