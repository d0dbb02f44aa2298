using UnityEngine;

/// <summary>
/// Flies the player's airplane: each physics step it reads the steering (GameInput for the
/// accelerometer and the gamepad, the ScreenInput joystick for the touch pad), turns the plane
/// (vertical input pitches the nose up or down, horizontal input turns it left or right) and moves
/// it forward through its Rigidbody at the cruise speed, or faster while boosting. It reports
/// speed and altitude to the HUD.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class MoverController : MonoBehaviour {

	private static MoverController instance;

	public static MoverController Instance {
		get { return instance; }
	}

	/// <summary>Cruise speed in metres per second.</summary>
	public float cruiseSpeed = 150f;
	/// <summary>Speed factor while boosting.</summary>
	public float boostFactor = 1.8f;
	/// <summary>How fast the speed follows its target, in metres per second per second.</summary>
	public float acceleration = 60f;
	/// <summary>Degrees per second at full input.</summary>
	public float pitchSpeed = 60f;
	public float turnSpeed = 60f;

	Rigidbody rigid;
	MovementManagerControls control;
	float speed;
	float yaw, pitch;
	bool boosting;
	bool measureAltitude = true;
	float altitude;
	float lastBoost = -1f;
	Vector3 startPosition;
	Quaternion startRotation;

	/// <summary>True while the player flies the plane (false under the landing autopilot).</summary>
	public bool IsStart { get; set; }

	/// <summary>The turn input this step, -1 (left) to 1 (right).</summary>
	public float Yaw {
		get { return yaw; }
	}

	public float SpeedMs {
		get { return speed; }
	}

	public int SpeedKnots {
		get { return Mathf.RoundToInt(speed * 1.943844f); }
	}

	/// <summary>Height above sea level (y = 0) in feet, as last measured.</summary>
	public int AltitudeFt {
		get { return Mathf.RoundToInt(altitude * 3.28084f); }
	}

	void Awake() {
		// A second airplane (such as the copy a window shows) stays still.
		if (instance != null && instance != this) {
			enabled = false;
			return;
		}
		instance = this;
		rigid = GetComponent<Rigidbody>();
	}

	void Start() {
		rigid.useGravity = false;
		speed = cruiseSpeed;
		CheckControls();
		StoreStartTransf();
		IsStart = true;
	}

	/// <summary>
	/// Reads the steering the player chose again (after the options changed it).
	/// </summary>
	public void CheckControls() {
		control = StateKeeper.Instance.MMControl;
		yaw = pitch = 0f;
	}

	void FixedUpdate() {
		float dt = Time.deltaTime;

		if (IsStart) {
			ReadInput();
			transform.Rotate(Vector3.right * -pitch * pitchSpeed * dt, Space.Self);
			transform.Rotate(Vector3.up * yaw * turnSpeed * dt, Space.World);
		}

		float target = boosting ? cruiseSpeed * boostFactor : cruiseSpeed;
		speed = Mathf.MoveTowards(speed, target, acceleration * dt);
		rigid.velocity = transform.forward * speed;

		float boost = boostFactor > 1f ? (speed - cruiseSpeed) / (cruiseSpeed * (boostFactor - 1f)) : 0f;
		boost = Mathf.Clamp01(boost);
		if (Mathf.Abs(boost - lastBoost) > 0.001f) {
			// The views widen and the speed lines run faster with the boost.
			lastBoost = boost;
			if (FollowAirplane.Instance != null)
				FollowAirplane.Instance.SetAirplaneCamsFOV(boost);
			if (MovementEffect.Instance != null)
				MovementEffect.Instance.SetSpeed(boost);
		}

		if (measureAltitude)
			altitude = transform.position.y;
	}

	void ReadInput() {
		if (control == MovementManagerControls.TouchPad) {
			if (ScreenInput.Instance != null) {
				yaw = ScreenInput.Instance.Horizontal;
				pitch = ScreenInput.Instance.Vertical;
				return;
			}
		} else if (GameInput.Instance != null && GameInput.Instance.enabled) {
			yaw = GameInput.Instance.horizontal;
			pitch = GameInput.Instance.vertical;
			return;
		}
		yaw = Input.GetAxis("Horizontal");
		pitch = Input.GetAxis("Vertical");
	}

	void OnDisable() {
		// Under the autopilot or after a crash nothing keeps flying the body.
		if (rigid != null)
			rigid.velocity = Vector3.zero;
		boosting = false;
	}

	public void StartBoost() {
		boosting = true;
	}

	public void StopBoost() {
		boosting = false;
	}

	/// <summary>
	/// Sets the cruise speed and flies at it at once.
	/// </summary>
	public void SetCruiseSpeed(float newSpeed) {
		cruiseSpeed = newSpeed;
		speed = newSpeed;
	}

	/// <summary>
	/// Keeps the current position and rotation as the place the plane restarts from.
	/// </summary>
	public void StoreStartTransf() {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	/// <summary>
	/// Puts the plane back where StoreStartTransf kept it, at cruise speed and under player control.
	/// </summary>
	public void RestoreStartTransf() {
		transform.position = startPosition;
		transform.rotation = startRotation;
		speed = cruiseSpeed;
		boosting = false;
		yaw = pitch = 0f;
		rigid.velocity = transform.forward * speed;
		enabled = true;
		IsStart = true;
	}

	/// <summary>
	/// The altimeter follows the plane again (it is held at its last value after a crash).
	/// </summary>
	public void ReactivateAltitudeMeasurement() {
		measureAltitude = true;
		altitude = transform.position.y;
	}

	/// <summary>
	/// Stops flying the plane after a crash: the altimeter holds and the body stops.
	/// </summary>
	public void Crashed() {
		measureAltitude = false;
		IsStart = false;
		enabled = false;
	}
}
