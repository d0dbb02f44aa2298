using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves every registered PathFollower each physics step (PathFollower.OnUpdate). Followers register
/// themselves when their path is set up and leave when destroyed. If the scene has no EnemyManager,
/// the first use of Instance creates one.
/// </summary>
public class EnemyManager : MonoBehaviour {

	private static EnemyManager instance;

	public static EnemyManager Instance {
		get {
			if (instance == null) {
				instance = new GameObject("EnemyManager").AddComponent<EnemyManager>();
			}
			return instance;
		}
	}

	List<PathFollower> followers = new List<PathFollower>();

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	public void Add(PathFollower follower) {
		if (!followers.Contains(follower))
			followers.Add(follower);
	}

	public void Remove(PathFollower follower) {
		followers.Remove(follower);
	}

	void FixedUpdate() {
		for (int i = followers.Count - 1; i >= 0; i--) {
			if (i >= followers.Count)
				continue;
			PathFollower follower = followers[i];
			if (follower == null) {
				followers.RemoveAt(i);
				continue;
			}
			if (follower.enabled && follower.gameObject.activeInHierarchy)
				follower.OnUpdate(Time.deltaTime);
		}
	}
}
