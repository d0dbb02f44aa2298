/*
 * Spins the transform every frame using unscaled time, so it keeps turning when Time.timeScale is
 * zero.
 */
using UnityEngine;

public class SimpleRotateUnscaled : MonoBehaviour {

    public float speed;
    public Vector3 direction;
    Transform transf;

	void Start () {

        transf = transform;
	}

    void Update () {

        transf.Rotate( direction * speed * Time.unscaledDeltaTime);

    }
}
