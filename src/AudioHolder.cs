/*
 * Plays the menu sounds click, cancel and denied as one-shots on this object's AudioSource,
 * skipping any clip left empty; Awake makes the last-woken instance the shared Instance.
 */
using UnityEngine;

/// <summary>
/// The menus' interface sounds, played on this object's AudioSource.
/// </summary>
public class AudioHolder : MonoBehaviour {

	private static AudioHolder instance;

	public static AudioHolder Instance {
		get { return instance; }
	}

	public AudioClip click;
	public AudioClip cancel;
	public AudioClip denied;

	void Awake () {
		instance = this;
	}

	void Play (AudioClip clip) {
		if (clip != null) {
			GetComponent<AudioSource> ().PlayOneShot (clip);
		}
	}

	public void Click () {
		Play (click);
	}

	public void Cancel () {
		Play (cancel);
	}

	public void Denied () {
		Play (denied);
	}
}
