using UnityEngine;

/// <summary>
/// The radar's top-down camera: while started it stays <c>height</c> above the player, turned with
/// the player's heading. GameController stops it while paused and starts it again on resume.
/// </summary>
public class RadarCamera : MonoBehaviour {

	private static RadarCamera instance;

	public static RadarCamera Instance {
		get { return instance; }
	}

	public float height = 1000f;

	Camera cam;
	Transform player;
	bool running = true;

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		cam = GetComponent<Camera>();
	}

	void Start() {
		GameObject go = GameObject.FindWithTag("Player");
		if (go != null)
			player = go.transform;
	}

	void LateUpdate() {
		if (!running || player == null)
			return;

		transform.position = player.position + Vector3.up * height;
		transform.rotation = Quaternion.Euler(90f, player.eulerAngles.y, 0f);
	}

	public void Stop() {
		running = false;
		if (cam != null)
			cam.enabled = false;
	}

	public void Starter() {
		running = true;
		if (cam != null)
			cam.enabled = true;
	}
}
