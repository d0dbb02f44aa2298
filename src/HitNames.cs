using UnityEngine;

/// <summary>
/// The name of a hit surface (HitableObject.hitName). No script names a value; the values are set
/// in the inspector.
/// </summary>
public enum HitNames {
}
