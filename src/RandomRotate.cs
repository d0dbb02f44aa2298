/*
 * Rotates its transform by a random Euler amount every interval seconds while the object is
 * active, drawing each axis between directionMin and directionMax.
 */
using UnityEngine;
using System.Collections;

public class RandomRotate : MonoBehaviour {

    public float interval;
    public Vector3 directionMin, directionMax;

    /// <summary>
    /// Start runs as a coroutine, so the endless loop yields between rotations; an interval of zero
    /// still waits a frame.
    /// </summary>
    IEnumerator Start () {

        while (true) {
            transform.Rotate(
                Random.Range(
                    directionMin.x, directionMax.x),
                Random.Range(
                    directionMin.y, directionMax.y),
                Random.Range(
                    directionMin.z, directionMax.z)
            );
            yield return new WaitForSeconds(interval);
        }


	}

	void Update () {


	}

}
