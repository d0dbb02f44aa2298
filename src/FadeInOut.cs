using UnityEngine;

/// <summary>
/// A black screen over the camera's view: fades in (black to clear), fades out (clear to black) or
/// locks black. It runs on unscaled time, since loads slow the game's time down.
/// </summary>
public class FadeInOut : MonoBehaviour {

	private static FadeInOut instance;

	public static FadeInOut Instance {
		get { return instance; }
	}

	public Texture2D blackTexture;
	public float fadeTime = 0.5f;

	/// <summary>0 is clear, 1 is black.</summary>
	public float alpha;
	float target;

	void Awake () {
		instance = this;
	}

	public void fadeIn () {
		target = 0f;
	}

	public void fadeOut () {
		target = 1f;
	}

	public void Lockblack () {
		alpha = 1f;
		target = 1f;
	}

	void Update () {
		alpha = Mathf.MoveTowards (alpha, target, Time.unscaledDeltaTime / fadeTime);
	}

	void OnGUI () {
		if (alpha <= 0f || blackTexture == null) {
			return;
		}
		GUI.color = new Color (0, 0, 0, alpha);
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), blackTexture);
	}
}
