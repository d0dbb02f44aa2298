using UnityEngine;

/// <summary>
/// Keeps the camera turned toward a target while enabled (the hangar enables it for the take-off).
/// </summary>
public class CamLookAt : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
