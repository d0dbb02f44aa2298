/*
 * Deactivates its GameObject once its world Y position drops below the configured height, checked
 * every frame.
 */
using UnityEngine;

public class DisableOnHeight : MonoBehaviour {

    [Tooltip("Gameobject will disabled when height below this value.")]
    public float height;

    protected Transform transf;

    void Start() {

        // Caches the transform once for the per-frame check.
        transf = transform;
    }

    void Update() {

        if (transf.position.y < height) {
            gameObject.SetActive(false);
        }

    }
}
