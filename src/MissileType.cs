using UnityEngine;

/// <summary>
/// Names of the weapon kinds as BombAimController compares them with
/// AirplaneCombat.CurrentMissile.type; they are AmmoType values.
/// </summary>
public static class MissileType {
	public const AmmoType Bomb = AmmoType.Bomb;
}
