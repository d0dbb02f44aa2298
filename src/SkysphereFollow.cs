/*
 * Unparents its object at start, then every frame moves it to the target's position plus offset,
 * so it follows only the target's position and not a former parent's rotation.
 */
using UnityEngine;

public class SkysphereFollow : MonoBehaviour {
    public Transform target;
    public Vector3 offset = Vector3.zero;
    Transform transf;

    void Start() {
        transf = transform;
        transf.parent = null;
    }

    void Update() {
        transf.position = target.position + offset;
    }
}
