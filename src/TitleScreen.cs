using UnityEngine;

/// <summary>
/// The title scene's screen: shows its panel when the scene starts, or when a script that loaded
/// the title scene asks for it.
/// </summary>
public class TitleScreen : MonoBehaviour {

	private static TitleScreen instance;

	public static TitleScreen Instance {
		get { return instance; }
	}

	public GameObject panel;

	void Awake () {
		instance = this;
	}

	void Start () {
		Show ();
	}

	public void Show () {
		panel.SetActive (true);
		if (FadeInOut.Instance) {
			FadeInOut.Instance.fadeIn ();
		}
	}
}
