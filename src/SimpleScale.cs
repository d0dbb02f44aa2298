using UnityEngine;

public class SimpleScale : MonoBehaviour {

    private float currTime;
    public bool loop;
    public bool runOnStart;
    private bool inverted;

	public Transform target;
    public Vector3 startScale = Vector3.one;
    public Vector3 endScale = Vector3.one;
    Vector3 currcale = Vector3.one;
    public float totalTime = 1.0f;

    void Awake() {

        if (target == null) target = transform;        
        // Starts disabled so Update only runs after Scale() is called; with runOnStart it stays
        // enabled so that Start runs and calls Scale().
        enabled = runOnStart;
    }

    void Start() {

        if (runOnStart)
            Scale();
    }

    public void Scale() {

        if (target == null) {
            Debug.LogError("Target is null. Cant scale.");
            return;
        }

        // Calling Scale() again restarts the tween from its start.
        currTime = 0;
        enabled = true;
    }

    // Update is called once per frame
    void Update() {

        currTime += Time.deltaTime;
        float time = currTime / totalTime;

        // When totalTime is 0, time becomes infinite and the end is reached on the first frame.
        if (time >= 1.0f) {

            reachedEnd();
            return;
        }

        SetNormScale(time);
    }

    void SetNormScale(float t) {

        t = Mathf.Clamp01(t);
        t = inverted ? 1.0f - t : t;
        target.localScale = Vector3.Lerp(startScale, endScale, t);
    }

    void reachedEnd() {

        currTime = 0;
        // With inverted set, t=1 maps to startScale, so looping ping-pongs.
        SetNormScale(1.0f);

        if (loop) {
            inverted = !inverted;

        } else {
            // Without loop the tween stops at its end scale until Scale() runs again.
            enabled = false;
        }

    }
}
