using UnityEngine;

/// <summary>
/// The wingman's voice calls during a mission (incoming missile, target destroyed). PlayMessage
/// plays the clip of that message on this object's AudioSource; a call that comes while another
/// call is still playing, or within <c>minInterval</c> seconds of the last one, is dropped.
/// </summary>
public class PilotMessages : MonoBehaviour {

	public enum Message {
		INCOMING_MISSILE,
		TARGET_DESTROYED
	}

	private static PilotMessages instance;

	public static PilotMessages Instance {
		get { return instance; }
	}

	/// <summary>One clip per Message, in the enum's order.</summary>
	public AudioClip[] clips;
	public float minInterval = 1f;

	AudioSource audioSource;
	float nextTime;

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	public void PlayMessage(Message message) {
		if (Time.time < nextTime)
			return;
		if (audioSource != null && audioSource.isPlaying)
			return;

		nextTime = Time.time + minInterval;
		Debug.Log("Pilot message: " + message);

		int index = (int)message;
		if (audioSource != null && clips != null && index < clips.Length && clips[index] != null) {
			audioSource.clip = clips[index];
			audioSource.Play();
		}
	}
}
