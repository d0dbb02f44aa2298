/*
 * Rotates a transform from one Euler orientation to another over a set time, shaped by an easing
 * curve. The static Rotate reuses or adds the component, and Setup stores the parameters. The
 * instance Rotate converts the angles to quaternions and starts a NormProgressTime on the same
 * object. That component reports normalized progress to setNormRot on each change and calls
 * ReachedEnd at one.
 */
using UnityEngine;




public class RotateFromTo : MonoBehaviour
{

    public Vector3 from, to;

    Quaternion quatFrom, quatTo;



    public float time = 1;
    public Easings.Functions easing;


    bool removeOnEnd = false;

    /// <summary>
    /// Created once per component and reused, so its listeners stay attached across rotations.
    /// </summary>
    NormProgressTime _normProgress;
    public bool local;
    public Transform _rotTransf;







    public static void Rotate(GameObject obj, Vector3 from, Vector3 to, float time, bool localRotation, Easings.Functions easingFunc)
    {
        RotateFromTo rotateFromTo = obj.GetComponent<RotateFromTo>();

        if (rotateFromTo == null)
        {
            rotateFromTo = obj.AddComponent<RotateFromTo>();
            if (rotateFromTo == null)
            {
                Debug.LogError("Error during creating RotateFromTo");
                return;
            }
        }

        rotateFromTo.Setup(from, to, time, localRotation, easingFunc);
        rotateFromTo.Rotate();



    }

    public void Setup(Vector3 from, Vector3 to, float time, bool localRotation, Easings.Functions easingFunc)
    {
        this.from = from;
        this.to = to;
        this.time = time;
        this.easing = easingFunc;
        this.local = localRotation;

        // The rotated transform is always reset to this object's own, replacing any transform
        // assigned in the inspector.
        this._rotTransf = gameObject.transform;

        if (_normProgress == null)
            SetupNormProgress();
    }

    void SetupNormProgress()
    {
        _normProgress = gameObject.AddComponent<NormProgressTime>();
        _normProgress.SetupEvents();
        _normProgress.onChanged.AddListener(setNormRot);
        _normProgress.onReachedOne.AddListener(ReachedEnd);
        _normProgress.time = this.time;

    }

    public void setNormRot(float t)
    {
        // Quaternion.Lerp clamps its parameter to 0..1, so easing curves that overshoot hold at
        // the end rotations instead of passing them.
        var rot = Quaternion.Lerp(quatFrom, quatTo, Easings.Interpolate(t, this.easing));

        if (local)
            _rotTransf.localRotation = rot;
        else
            _rotTransf.rotation = rot;
    }

    public void setNormPosOverTime(float t)
    {

    }

    public void ReachedEnd()
    {
        // Forcing t to exactly one makes the last applied rotation quatTo, whatever progress value
        // was last reported.
        setNormRot(1);
    }

    public void Rotate()
    {

        // from, to and time are applied here, so edits made after Setup take effect on the next
        // Rotate.
        quatFrom = Quaternion.Euler(this.from);
        quatTo = Quaternion.Euler(this.to);

        if (_normProgress == null)
            SetupNormProgress();

        // Time is re-applied on every call because SetupNormProgress copies it only when the
        // progress component is first created.
        _normProgress.time = this.time;
        _normProgress.Begin(false);

    }
    Vector3 ConvertToRad(Vector3 angles)
    {
        return new Vector3(Mathf.Deg2Rad * angles.x, Mathf.Deg2Rad * angles.y, Mathf.Deg2Rad * angles.z);
    }

    Vector3 MakeValidAngles(Vector3 angles)
    {
        if (angles.x < 0)
            angles.x += 360;
        if (angles.y < 0)
            angles.y += 360;
        if (angles.z < 0)
            angles.z += 360;

        return angles;
    }

}
