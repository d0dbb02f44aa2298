/*
 * Serializable UnityEvent with a float argument, so it can be set up in the inspector.
 */
using UnityEngine;

namespace UnityEngine.Events {
	[System.Serializable]
	public class FloatEvent : UnityEvent<float> { }
}
