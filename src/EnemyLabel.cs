using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Names the enemy the player has locked (LockTarget sets <c>Target</c>): the label shows its name
/// and distance while there is a target, and is hidden otherwise.
/// </summary>
public class EnemyLabel : MonoBehaviour {

	private static EnemyLabel instance;

	public static EnemyLabel Instance {
		get { return instance; }
	}

	public Text label;

	GameObject target;
	string targetName;

	/// <summary>The labelled enemy, or null.</summary>
	public GameObject Target {
		get { return target; }
		set {
			target = value;
			targetName = null;
			if (target != null) {
				EnemyAI ai = target.GetComponent<EnemyAI>();
				targetName = ai != null && !string.IsNullOrEmpty(ai.enemyName) ? ai.enemyName : target.name;
			}
			Refresh();
		}
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start() {
		Refresh();
	}

	void Update() {
		Refresh();
	}

	void Refresh() {
		if (label == null)
			return;

		bool show = target != null && target.activeInHierarchy;
		if (label.gameObject.activeSelf != show)
			label.gameObject.SetActive(show);
		if (!show)
			return;

		string text = targetName;
		if (MoverController.Instance != null) {
			float distance = Vector3.Distance(MoverController.Instance.transform.position, target.transform.position);
			text += "  " + Mathf.RoundToInt(distance) + " m";
		}
		label.text = text;
	}
}
