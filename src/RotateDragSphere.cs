using UnityEngine;

/// <summary>
/// The globe of the mission screen: a touch drag spins its child object (which carries the mission
/// markers), and CenterPosition turns a marker to face a screen point.
/// </summary>
public class RotateDragSphere : MonoBehaviour
{
    /// <summary>The rotating child; mission containers are parented under it.</summary>
    public GameObject childObj;

    /// <summary>Camera the globe is seen through; Camera.main when empty.</summary>
    public Camera cam;

    /// <summary>Degrees turned per pixel dragged.</summary>
    public float dragSpeed = 0.2f;

    /// <summary>How fast CenterPosition turns the globe (slerp factor per second).</summary>
    public float centerSpeed = 5f;

    private bool centering;
    private Quaternion centerRotation;

    /// <summary>
    /// Turns the globe so that target, seen from the camera, comes under screenPt.
    /// </summary>
    public void CenterPosition(Vector3 screenPt, Transform target)
    {
        Camera c = GetCamera();
        if (c == null || target == null || childObj == null)
        {
            return;
        }
        Vector3 center = transform.position;
        Vector3 fromCenter = target.position - center;
        float depth = Vector3.Distance(c.transform.position, center) - fromCenter.magnitude;
        Vector3 wanted = c.ScreenToWorldPoint(new Vector3(screenPt.x, screenPt.y, depth)) - center;
        if (fromCenter.sqrMagnitude < 1e-6f || wanted.sqrMagnitude < 1e-6f)
        {
            return;
        }
        centerRotation = Quaternion.FromToRotation(fromCenter, wanted) * childObj.transform.rotation;
        centering = true;
    }

    void Update()
    {
        if (childObj == null)
        {
            return;
        }
        Transform child = childObj.transform;
        if (Input.touchCount == 1)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Moved)
            {
                // A drag stops any centering and spins the globe around the camera's axes.
                centering = false;
                Camera c = GetCamera();
                Vector3 up = c != null ? c.transform.up : Vector3.up;
                Vector3 right = c != null ? c.transform.right : Vector3.right;
                child.Rotate(up, -t.deltaPosition.x * dragSpeed, Space.World);
                child.Rotate(right, t.deltaPosition.y * dragSpeed, Space.World);
            }
        }
        if (centering)
        {
            child.rotation = Quaternion.Slerp(child.rotation, centerRotation, Mathf.Clamp01(centerSpeed * Time.deltaTime));
            if (Quaternion.Angle(child.rotation, centerRotation) < 0.1f)
            {
                child.rotation = centerRotation;
                centering = false;
            }
        }
    }

    private Camera GetCamera()
    {
        return cam != null ? cam : Camera.main;
    }
}
