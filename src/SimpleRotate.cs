/*
 * Spins the transform at direction times speed degrees per second, advancing on each physics step.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour {

    public float speed;
    public Vector3 direction;
    Transform transf;

	void Start () {

        transf = transform;
	}

    void FixedUpdate() {

        transf.Rotate( direction * speed * Time.deltaTime);

    }
}
