/*
 * Makes a trail's start width pulse by adding speed per second and reversing speed whenever the
 * width leaves the min to max range.
 */
using UnityEngine;

public class TrailMove : MonoBehaviour {

    public float max;
    public float min;
    public float speed;
    private TrailRenderer trail;

    // Use this for initialization
    void Start() {
        trail = gameObject.GetComponent<TrailRenderer>();
        if (trail == null) {
            Debug.LogError("Needs TrailRenderer Component to work.");
            return;
        }
    }

    // Update is called once per frame
    void Update() {
        trail.startWidth = trail.startWidth + speed * Time.deltaTime;
        // The sign flips only after a bound is crossed, so the width can overshoot by one frame's
        // step: width 1.95, max 2, speed 1 and a 0.1 s frame give 2.05 before it turns back.
        if (trail.startWidth > max || trail.startWidth < min)
            speed = -speed;
    }
}
