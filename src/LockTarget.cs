using UnityEngine;

/// <summary>
/// Locks the player's weapons on an enemy: a few times a second it keeps the current target while
/// that one is alive, within <c>maxDistance</c> and within <c>lockAngle</c> degrees of the plane's
/// nose, or else locks the "Enemy" nearest to the nose that the selected weapon can hit (an enemy of
/// the weapon's target type; an AGM-only enemy only with an AGM). A new lock opens the enemy's
/// camera (once the camera slot is free) and life bar and names it on EnemyLabel; the life bar
/// follows the target on screen through the current view, unless that view hides the lock.
/// </summary>
public class LockTarget : MonoBehaviour {

	private static LockTarget instance;

	public static LockTarget Instance {
		get { return instance; }
	}

	public float maxDistance = 3000f;
	public float lockAngle = 20f;
	/// <summary>Seconds between target searches.</summary>
	public float checkInterval = 0.25f;
	/// <summary>Half the size in pixels of the lock mark the life bar sits under.</summary>
	public float iconHalf = 20f;

	GameObject target;
	EnemyController targetController;
	AirplaneCamera currentCam;
	float nextCheck;

	/// <summary>The locked enemy, or null.</summary>
	public GameObject Target {
		get { return target; }
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start() {
		if (FollowAirplane.Instance != null)
			currentCam = FollowAirplane.Instance.CurrentCam();
	}

	void Update() {
		if (MoverController.Instance == null)
			return;

		if (Time.time >= nextCheck) {
			nextCheck = Time.time + checkInterval;
			if (!IsLockable(target))
				SetTarget(FindTarget());
			// While a dying enemy still holds the camera slot, Show ignores the new target: it
			// shows once the slot is free.
			if (targetController != null && EnemyCameraControl.Instance != null && EnemyCameraControl.Instance.current != targetController)
				EnemyCameraControl.Instance.Show(targetController);
		}

		PlaceLifeBar();
	}

	GameObject FindTarget() {
		GameObject best = null;
		float bestAngle = float.MaxValue;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < enemies.Length; i++) {
			if (!IsLockable(enemies[i]))
				continue;
			float angle = AngleTo(enemies[i]);
			if (angle < bestAngle) {
				bestAngle = angle;
				best = enemies[i];
			}
		}
		return best;
	}

	bool IsLockable(GameObject enemy) {
		if (enemy == null || !enemy.activeInHierarchy)
			return false;

		DamageReceiver receiver = enemy.GetComponent<DamageReceiver>();
		if (receiver == null || receiver.ignoreLock || receiver.HitPointsLeft <= 0f)
			return false;

		Transform plane = MoverController.Instance.transform;
		if (Vector3.Distance(plane.position, enemy.transform.position) > maxDistance)
			return false;
		if (AngleTo(enemy) > lockAngle)
			return false;

		EnemyAI ai = enemy.GetComponent<EnemyAI>();
		CAmmoContainer ammo = AirplaneCombat.Instance != null ? AirplaneCombat.Instance.CurrentMissile : null;
		if (ai != null && ammo != null) {
			if (ai.type != ammo.targetType)
				return false;
			if (ai.lockAgmOnly && ammo.type != AmmoType.AGM)
				return false;
		}
		return true;
	}

	float AngleTo(GameObject enemy) {
		Transform plane = MoverController.Instance.transform;
		return Vector3.Angle(plane.forward, enemy.transform.position - plane.position);
	}

	void SetTarget(GameObject newTarget) {
		if (newTarget == target)
			return;

		if (targetController != null)
			targetController.CameraOff();

		target = newTarget;
		targetController = target != null ? target.GetComponentInChildren<EnemyController>() : null;

		if (targetController != null && EnemyCameraControl.Instance != null)
			targetController.ActivateCamera();
		if (EnemyLabel.Instance != null)
			EnemyLabel.Instance.Target = target;
	}

	void PlaceLifeBar() {
		if (targetController == null)
			return;

		bool show = currentCam != null && currentCam.showLockTarget && currentCam.cam != null;
		if (show) {
			Vector3 screen = currentCam.cam.WorldToScreenPoint(target.transform.position);
			show = screen.z > 0f;
			if (show)
				targetController.lifeBarPosition(screen, iconHalf);
		}
		targetController.HideLifeBar(!show);
	}

	/// <summary>
	/// Lets go of a target that is going away (an enemy that died).
	/// </summary>
	public void RemoveTarget(GameObject go) {
		if (go != target)
			return;
		target = null;
		targetController = null;
		if (EnemyLabel.Instance != null)
			EnemyLabel.Instance.Target = null;
	}

	/// <summary>
	/// The view changed: the life bar is placed through the new camera, or hidden if the view does
	/// not show the lock.
	/// </summary>
	public void CameraChanged(AirplaneCamera cam) {
		currentCam = cam;
		if (targetController != null && !cam.showLockTarget)
			targetController.HideLifeBar(true);
	}
}
