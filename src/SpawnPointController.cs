/*
 * Each frame turns this object to face the airplane horizontally, keeping only the yaw so it never
 * tilts.
 */
using UnityEngine;

public class SpawnPointController : MonoBehaviour
{
    void Update()
    {
        if (AirplaneMotion.Instance == null)
            return;

        transform.LookAt(AirplaneMotion.Instance.transform);

        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
    }
}
