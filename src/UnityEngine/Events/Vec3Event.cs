/*
 * Serializable UnityEvent with a Vector3 argument, so it can be set up in the inspector.
 */
using UnityEngine;

namespace UnityEngine.Events {
	[System.Serializable]
	public class Vec3Event : UnityEvent<Vector3> { }
}
