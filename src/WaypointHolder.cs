using UnityEngine;

/// <summary>
/// Holds the scene's named enemy paths: each child of this object is a path named by its key, and
/// that child's own children, in order, are the path's waypoints (PathFollower.waypointKeyName).
/// </summary>
public class WaypointHolder : MonoBehaviour {

	private static WaypointHolder instance;

	public static WaypointHolder Instance {
		get { return instance; }
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	/// <summary>
	/// The waypoints of the path named <paramref name="key"/>, or null when there is none.
	/// </summary>
	public Transform[] GetWaypoints(string key) {
		if (string.IsNullOrEmpty(key))
			return null;

		Transform path = transform.Find(key);
		if (path == null)
			return null;

		Transform[] wpts = new Transform[path.childCount];
		for (int i = 0; i < wpts.Length; i++) {
			wpts[i] = path.GetChild(i);
		}
		return wpts;
	}
}
