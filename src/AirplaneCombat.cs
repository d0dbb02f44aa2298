using UnityEngine;

/// <summary>
/// The player's weapons: the missile and bomb slots (<c>missiles</c>, one CAmmoContainer each) and
/// the one selected. Shoot launches the selected weapon from MissilePool at the locked target
/// (LockTarget) or straight ahead, if it has ammo and its cooldown has passed; NextAmmo and PrevAmmo
/// select the next or previous slot, wrapping around.
/// </summary>
public class AirplaneCombat : MonoBehaviour {

	private static AirplaneCombat instance;

	public static AirplaneCombat Instance {
		get { return instance; }
	}

	public CAmmoContainer[] missiles;

	/// <summary>Where missiles leave the plane; the plane itself when not set.</summary>
	public Transform launcher;

	int current;
	float nextShotTime;

	/// <summary>The selected weapon slot, or null when the plane has none.</summary>
	public CAmmoContainer CurrentMissile {
		get {
			if (missiles == null || missiles.Length == 0)
				return null;
			return missiles[current];
		}
	}

	void Awake() {
		// A second airplane (such as the copy a window shows) does not fight.
		if (instance != null && instance != this) {
			enabled = false;
			return;
		}
		instance = this;
		if (launcher == null)
			launcher = transform;
	}

	public void Shoot() {
		CAmmoContainer ammo = CurrentMissile;
		if (ammo == null || MissilePool.Instance == null)
			return;
		if (Time.time < nextShotTime)
			return;

		if (ammo.amount <= 0) {
			if (HUD.Instance != null)
				HUD.Instance.NoAmmo();
			return;
		}

		Transform target = null;
		if (LockTarget.Instance != null && LockTarget.Instance.Target != null)
			target = LockTarget.Instance.Target.transform;

		float speed = MoverController.Instance != null ? MoverController.Instance.SpeedMs : 0f;

		MissilePool.Instance.PlayerLaunch(PoolType(ammo.type), launcher, target, speed);
		ammo.amount--;
		nextShotTime = Time.time + ammo.cooldown;
	}

	static MissilePool.Type PoolType(AmmoType type) {
		switch (type) {
		case AmmoType.Multi:
			return MissilePool.Type.MULTI;
		case AmmoType.Bomb:
			return MissilePool.Type.BOMB;
		case AmmoType.AGM:
			return MissilePool.Type.AGM;
		case AmmoType.Rocket:
			return MissilePool.Type.ROCKET;
		default:
			return MissilePool.Type.SIMPLE;
		}
	}

	public void NextAmmo() {
		if (missiles == null || missiles.Length == 0)
			return;
		current = (current + 1) % missiles.Length;
	}

	public void PrevAmmo() {
		if (missiles == null || missiles.Length == 0)
			return;
		current = (current - 1 + missiles.Length) % missiles.Length;
	}
}
