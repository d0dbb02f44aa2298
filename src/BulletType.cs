using UnityEngine;

/// <summary>
/// Who fired a pooled bullet, which decides the AmmoPool list it goes back to.
/// </summary>
public enum BulletType {
	Player,
	Enemy
}
