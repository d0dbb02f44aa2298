/*
 * Runs a scripted take-off on targetTransf, staying disabled until Begin. Each frame it changes
 * speed according to the accelerating flag and moves the target forward. It reports normalized
 * distance and state through events and eases height, rotation and control-surface pitch from the
 * normalized speed. When the normalized distance passes 0.95, the run ends with Finished or Failed
 * depending on height. Start needs DistanceNorm and DummyAirplane on the same object and a
 * targetTransf.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Controls airplane fix-wing during take off.
/// </summary>
public class TakeOffController : MonoBehaviour {
    public float acceleration = 10f;    // Acceleration value [m/s^2]
    public float movementLimit = 1000f;
    public float takeOffSpeed = 100f;   // Speed limit during state 0 [km/h]
    public float maxSpeed = 350f;       // Max speed during state 1 [km/h]
    public float endHeight = 100f;

    public bool beginAtStart = false;

    private float speed;                // Current speed [km/h]

    private float totalMovement;        // Total meters moved.
    private bool accelerating = false;
    public Transform targetTransf;

    public UnityEvent onBegin;
    public UnityEvent onEnd;
    public UnityEvent onFailed;

    public FloatEvent onNormState;
    public FloatEvent onNormDistance;

    private float startHeight;

    public Easings.Functions easeHightFunc = Easings.Functions.Linear;

    public Vector3 startRot = Vector3.zero;
    public Vector3 endRot = Vector3.zero;
    private Vector3 startPos;
    public Easings.Functions easeRotationFunc = Easings.Functions.Linear;
    Quaternion quatStartRot, quatEndRot;
    private DistanceNorm distanceNorm;
    private DummyAirplane dummyAirp;

    void Start() {
        distanceNorm = GetComponent<DistanceNorm>();
        dummyAirp = GetComponent<DummyAirplane>();
        // Update stays off until Begin; if a needed reference is missing, setup stops here and the
        // component stays disabled.
        enabled = false;

        if (targetTransf == null || distanceNorm == null || dummyAirp == null)
            return;
        
        distanceNorm.Setup();
        

        startHeight = targetTransf.position.y;
        quatStartRot = Quaternion.Euler(startRot);
        quatEndRot = Quaternion.Euler(endRot);
        // Saved so that Begin and Reset put the aircraft back at its starting point.
        startPos = targetTransf.position;

        if (beginAtStart)
            Begin();
    }

    public void Begin() {
        onBegin.Invoke();
        targetTransf.position = startPos;
        enabled = true;
    }

    void Update() {
        if (accelerating)
            speed += acceleration * Time.deltaTime;
        else {
            // Coasting slows at 80% of the acceleration, for example 8 per second for acceleration
            // 10, and never goes below zero.
            speed -= acceleration * 0.8f * Time.deltaTime;
            if (speed < 0)
                speed = 0;
        }
        
        if (speed > maxSpeed)
            speed = maxSpeed;

        targetTransf.Translate(Vector3.forward * speed * Time.deltaTime);

        // Inverted DistanceNorm value; the run ends once it exceeds 0.95.
        float normDistance = 1f - distanceNorm.GetDistanceNorm();
        onNormDistance.Invoke(normDistance);

        float normSpeed = speed / maxSpeed;
        SetNormState(normSpeed);

        // Control surfaces pitch linearly from 0 to -0.6 as speed reaches maxSpeed.
        float targetPitch = Mathf.Lerp(0, -0.6f, normSpeed);
        dummyAirp.SetMovablePartsYawPitch(0f, targetPitch);

        if (normDistance > 0.95f) {
            if (HasEnoughHeight())
                Finished();
            else
                Failed();
        }
    }

    public void SetAcceleration(bool accelerate) {
        accelerating = accelerate;
    }



    public void Failed() {
        enabled = false;
        onFailed.Invoke();
    }

    public void Finished() {
        enabled = false;
        dummyAirp.SetMovablePartsYawPitch(0f, 0f);
        onEnd.Invoke();
    }

    /// <summary>
    /// Zeroes speed and centers the control surfaces before Begin restores the start position; the
    /// accelerating flag is left as it was.
    /// </summary>
    public void Reset() {
        speed = 0f;
        dummyAirp.SetMovablePartsYawPitch(0f, 0f);
        Begin();
    }

    public bool HasEnoughHeight() {
        // Checks absolute height, not the climb from the start: endHeight 100 needs a y of at
        // least 80.
        return targetTransf.position.y >= endHeight * 0.8f;
    }

    public void SetNormState(float t) {
        // Reduces to Clamp01(1.5t - 0.5): zero until t is one third, then linear up to 1 at full
        // speed; t = 0.6 gives 0.4.
        float fin = Mathf.Clamp01(t - Mathf.Lerp(0.5f, 0f, t));
        onNormState.Invoke(fin);
        SetNormHeight(fin);
        SetNormRotation(fin);
    }

    public void SetNormRotation(float t) {
        targetTransf.localRotation = Quaternion.Lerp(quatStartRot, quatEndRot, Easings.Interpolate(t, easeRotationFunc));
    }

    public void SetNormHeight(float t) {
        Vector3 pos = targetTransf.position;
        // Only y changes, so the forward movement made in Update is kept.
        pos.y = Mathf.Lerp(startHeight, endHeight, Easings.Interpolate(t, easeHightFunc));
        targetTransf.position = pos;
    }
}
