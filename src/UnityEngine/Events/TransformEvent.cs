/*
 * Serializable UnityEvent with a Transform argument, so it can be set up in the inspector.
 */
using UnityEngine;

namespace UnityEngine.Events {
    [System.Serializable]
    public class TransformEvent : UnityEvent<Transform> { }
}
