/*
 * Serializable UnityEvent with an int argument, so it can be set up in the inspector.
 */
using UnityEngine;

namespace UnityEngine.Events {
	[System.Serializable]
	public class IntEvent : UnityEvent<int> { }
}
