using UnityEngine;

public class HideWhenNotInEditor : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Deactivated on load, so it is visible only while editing scenes.
		gameObject.SetActive(false);
	}
}
