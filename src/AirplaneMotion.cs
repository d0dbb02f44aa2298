using UnityEngine;

/// <summary>
/// The player's airplane as a body: its life, the damage it takes (bullets, missiles, crashes into
/// terrain or water), a short invincibility after a restart, its death and its restart, and the bank
/// of its model as it turns. Death stops the plane, explodes it and tells GameController (Dead).
/// </summary>
public class AirplaneMotion : MonoBehaviour {

	private static AirplaneMotion instance;

	public static AirplaneMotion Instance {
		get { return instance; }
	}

	public float maxLife = 100f;
	public float life = 100f;

	/// <summary>The airplane's model, banked as the plane turns and hidden when it explodes.</summary>
	public Transform model;
	/// <summary>Bank angle in degrees at full turn input.</summary>
	public float maxBank = 45f;

	public AudioClip metalHitSound;

	bool dead;
	bool divedDown;
	float invincibleUntil;
	float bankDamping = 4f;
	AudioSource audioSource;

	public float LifeNormalized {
		get { return maxLife > 0f ? life / maxLife : 0f; }
	}

	void Awake() {
		// A second airplane (such as the copy a window shows) stays still.
		if (instance != null && instance != this) {
			enabled = false;
			return;
		}
		instance = this;
		audioSource = GetComponent<AudioSource>();
		life = maxLife;
	}

	void Start() {
		CheckControls();
	}

	/// <summary>
	/// Reads the chosen steering again: tilt steering is already smoothed, so the bank follows it
	/// quickly; touch-pad and gamepad input is eased in more slowly.
	/// </summary>
	public void CheckControls() {
		bankDamping = StateKeeper.Instance.MMControl == MovementManagerControls.Accelerometer ? 8f : 4f;
	}

	void FixedUpdate() {
		if (dead)
			return;

		// A steep dive (nose more than about 45 degrees down) is remembered for GameController's
		// calibration check.
		if (transform.forward.y < -0.7f)
			divedDown = true;

		if (model != null && MoverController.Instance != null) {
			Quaternion bank = Quaternion.Euler(0f, 0f, -MoverController.Instance.Yaw * maxBank);
			model.localRotation = Quaternion.Slerp(model.localRotation, bank, bankDamping * Time.deltaTime);
		}
	}

	public void ApplyDamage(float damage) {
		if (dead || Time.time < invincibleUntil)
			return;

		life -= damage;
		if (life < 0f)
			life = 0f;

		if (HUD.Instance != null)
			HUD.Instance.PlayerDamaged();
		if (FollowAirplane.Instance != null)
			FollowAirplane.Instance.CameraShake(0.3f);

		if (life <= 0f)
			Die();
	}

	/// <summary>
	/// The sound of a bullet striking the airframe.
	/// </summary>
	public void MetalHit() {
		if (audioSource != null && metalHitSound != null)
			audioSource.PlayOneShot(metalHitSound);
	}

	void OnTriggerEnter(Collider other) {
		CheckCrash(other.gameObject);
	}

	void OnCollisionEnter(Collision collision) {
		CheckCrash(collision.gameObject);
	}

	void CheckCrash(GameObject other) {
		if (dead)
			return;
		if (other.CompareTag("Terrain") || other.CompareTag("water")) {
			life = 0f;
			if (HUD.Instance != null)
				HUD.Instance.PlayerDamaged();
			Die();
		}
	}

	void Die() {
		dead = true;
		Debug.Log("Player airplane destroyed");

		if (MoverController.Instance != null)
			MoverController.Instance.Crashed();
		if (ExplosionPool.Instance != null)
			ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.huge, transform.position);
		if (model != null)
			model.gameObject.SetActive(false);
		if (HUD.Instance != null)
			HUD.Instance.Disable();
		if (FollowAirplane.Instance != null)
			FollowAirplane.Instance.PlayerDead();

		if (GameController.Instance != null)
			GameController.Instance.Dead();
	}

	/// <summary>
	/// Restarts the plane at its start place with full life (after a paid continue, or a landing
	/// retry).
	/// </summary>
	public void Reset() {
		dead = false;
		divedDown = false;
		life = maxLife;

		if (model != null) {
			model.gameObject.SetActive(true);
			model.localRotation = Quaternion.identity;
		}
		if (MoverController.Instance != null) {
			MoverController.Instance.RestoreStartTransf();
			MoverController.Instance.ReactivateAltitudeMeasurement();
		}
		if (GameInput.Instance != null)
			GameInput.Instance.Reset();
		if (FollowAirplane.Instance != null)
			FollowAirplane.Instance.Reset();
		if (HUD.Instance != null) {
			HUD.Instance.Reset();
			HUD.Instance.PlayerDamaged();
		}
	}

	public void SetTemporalyInvencibility(float seconds) {
		invincibleUntil = Time.time + seconds;
	}

	/// <summary>
	/// True when the plane has gone into a steep dive since the start or the last restart.
	/// </summary>
	public bool HasDivedDown() {
		return divedDown;
	}

	/// <summary>
	/// Points the plane along a direction (the landing autopilot's path).
	/// </summary>
	public void SetRotationForDir(Vector3 dir) {
		if (dir != Vector3.zero)
			transform.rotation = Quaternion.LookRotation(dir);
	}
}
