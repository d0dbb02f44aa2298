using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The on-screen controls of a mission: the touch-pad joystick (a finger on the left half of the
/// screen steers; with no finger down the Horizontal/Vertical input axes are read), the weapon, boost
/// and camera buttons, the compass and the minimap switch. The joystick is shown only when the
/// chosen steering is the touch pad. The weapon panel shows the current weapon's ammo, and its name
/// for a moment after a switch.
/// </summary>
public class ScreenInput : MonoBehaviour {

	private static ScreenInput instance;

	public static ScreenInput Instance {
		get { return instance; }
	}

	public GameObject joystick;
	public GameObject weaponsBtns;
	public GameObject weaponsSelectionBtns;
	public GameObject boostBtn;
	public GameObject cameraBtn;
	public GameObject compass;

	public Text weaponName;
	public Text weaponAmount;
	/// <summary>Seconds the weapon name stays up after a switch.</summary>
	public float weaponNameTime = 1.5f;

	/// <summary>Joystick radius as a fraction of the screen height.</summary>
	public float joystickRadius = 0.15f;

	float horizontal, vertical;
	int fingerId = -1;
	Vector2 origin;
	bool joystickShown = true;
	bool paused;
	float hideNameTime;

	/// <summary>Touch-pad steering, -1 (left) to 1 (right).</summary>
	public float Horizontal {
		get { return fingerId >= 0 ? horizontal : Input.GetAxis("Horizontal"); }
	}

	/// <summary>Touch-pad steering, -1 (down) to 1 (up).</summary>
	public float Vertical {
		get { return fingerId >= 0 ? vertical : Input.GetAxis("Vertical"); }
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start() {
		RecheckControls();
		if (weaponName != null)
			weaponName.gameObject.SetActive(false);
	}

	void Update() {
		if (!paused && IsTouchPad() && joystickShown)
			ReadJoystick();

		if (weaponAmount != null && AirplaneCombat.Instance != null) {
			CAmmoContainer ammo = AirplaneCombat.Instance.CurrentMissile;
			weaponAmount.text = ammo != null ? ammo.amount.ToString() : "0";
		}
		if (weaponName != null && weaponName.gameObject.activeSelf && Time.time >= hideNameTime)
			weaponName.gameObject.SetActive(false);
	}

	void ReadJoystick() {
		float radius = Mathf.Max(1f, Screen.height * joystickRadius);
		Touch[] touches = Input.touches;
		bool held = false;

		for (int i = 0; i < touches.Length; i++) {
			Touch touch = touches[i];
			if (fingerId < 0 && touch.phase == TouchPhase.Began && touch.position.x < Screen.width * 0.5f) {
				fingerId = touch.fingerId;
				origin = touch.position;
			}
			if (touch.fingerId != fingerId)
				continue;

			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				ReleaseJoystick();
				return;
			}

			held = true;
			Vector2 offset = (touch.position - origin) / radius;
			if (offset.magnitude > 1f)
				offset = offset.normalized;
			horizontal = offset.x;
			vertical = offset.y;
		}

		if (!held)
			ReleaseJoystick();
	}

	void ReleaseJoystick() {
		fingerId = -1;
		horizontal = vertical = 0f;
	}

	bool IsTouchPad() {
		return StateKeeper.Instance.MMControl == MovementManagerControls.TouchPad;
	}

	/// <summary>
	/// Shows the joystick only for touch-pad steering (and unless hidden by ShowJoystick).
	/// </summary>
	public void RecheckControls() {
		ReleaseJoystick();
		if (joystick != null)
			joystick.SetActive(joystickShown && IsTouchPad());
	}

	public void OnPause() {
		paused = true;
		ReleaseJoystick();
	}

	public void OnUnpause() {
		paused = false;
	}

	public void PrevWeapon() {
		ShowWeaponName();
	}

	public void NextWeapon() {
		ShowWeaponName();
	}

	void ShowWeaponName() {
		if (weaponName == null || AirplaneCombat.Instance == null || AirplaneCombat.Instance.CurrentMissile == null)
			return;
		weaponName.text = AirplaneCombat.Instance.CurrentMissile.aName;
		weaponName.gameObject.SetActive(true);
		hideNameTime = Time.time + weaponNameTime;
	}

	public void ShowMinimap() {
		MinimapCamera minimap = MinimapCamera.Instance;
		if (minimap != null && minimap.Cam != null && !minimap.Cam.enabled)
			minimap.ToggleCamera();
	}

	public void HideMinimap() {
		MinimapCamera minimap = MinimapCamera.Instance;
		if (minimap != null && minimap.Cam != null && minimap.Cam.enabled)
			minimap.ToggleCamera();
	}

	public void ShowWeaponsBtns(bool show) {
		SetActive(weaponsBtns, show);
	}

	public void ShowWeaponsSelectionBtns(bool show) {
		SetActive(weaponsSelectionBtns, show);
	}

	public void ShowBoost(bool show) {
		SetActive(boostBtn, show);
	}

	public void ShowJoystick(bool show) {
		joystickShown = show;
		RecheckControls();
	}

	public void ShowCamera(bool show) {
		SetActive(cameraBtn, show);
	}

	public void ShowCompass(bool show) {
		SetActive(compass, show);
	}

	static void SetActive(GameObject go, bool active) {
		if (go != null)
			go.SetActive(active);
	}
}
