using UnityEngine;

/// <summary>
/// Background music: plays one in-game track of the loaded pack, taking turns through the pack as
/// StateKeeper.currentMusic counts the missions played.
/// </summary>
public class MusicController : MonoBehaviour {

	private static MusicController instance;

	public static MusicController Instance {
		get { return instance; }
	}

	public MusicContainer musics;

	void Awake () {
		instance = this;
	}

	public void LoadMusics (MusicContainer pack) {
		musics = pack;
		if (pack == null || pack.inGameMusics == null || pack.inGameMusics.Length == 0) {
			return;
		}
		AudioSource source = GetComponent<AudioSource> ();
		source.clip = pack.inGameMusics [StateKeeper.Instance.currentMusic % pack.inGameMusics.Length];
		source.loop = true;
		source.Play ();
	}

	public void SetVolume (float volume) {
		GetComponent<AudioSource> ().volume = volume;
	}
}
