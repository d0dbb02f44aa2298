using UnityEngine;

/// <summary>
/// The kind of a player weapon (CAmmoContainer.type). Each kind is launched from the MissilePool
/// list of the same name (MissilePool.Type SIMPLE, MULTI, BOMB, AGM, ROCKET).
/// </summary>
public enum AmmoType {
	Simple,
	Multi,
	Bomb,
	AGM,
	Rocket
}
