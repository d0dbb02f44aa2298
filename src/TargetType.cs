using UnityEngine;

/// <summary>
/// The kind of a target: EnemyAI.type for an enemy, CAmmoContainer.targetType for the targets a
/// weapon locks on (LockTarget only locks an enemy of the current weapon's kind). No script names a
/// value; the values are set in the inspector.
/// </summary>
public enum TargetType {
}
