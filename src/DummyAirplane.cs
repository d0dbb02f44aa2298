using UnityEngine;

/// <summary>
/// A display airplane whose movable parts (rudders for yaw, elevators for pitch) are turned from
/// their rest pose.
/// </summary>
public class DummyAirplane : MonoBehaviour
{
    /// <summary>Parts turned around their local up axis by the yaw.</summary>
    public Transform[] yawParts = new Transform[0];
    /// <summary>Parts turned around their local right axis by the pitch.</summary>
    public Transform[] pitchParts = new Transform[0];

    private Quaternion[] yawRest;
    private Quaternion[] pitchRest;

    void Awake()
    {
        StoreRest();
    }

    private void StoreRest()
    {
        yawRest = new Quaternion[yawParts.Length];
        for (int i = 0; i < yawParts.Length; i++)
        {
            yawRest[i] = yawParts[i] != null ? yawParts[i].localRotation : Quaternion.identity;
        }
        pitchRest = new Quaternion[pitchParts.Length];
        for (int i = 0; i < pitchParts.Length; i++)
        {
            pitchRest[i] = pitchParts[i] != null ? pitchParts[i].localRotation : Quaternion.identity;
        }
    }

    /// <summary>
    /// Sets the parts to yaw and pitch degrees from rest.
    /// </summary>
    public void SetMovablePartsYawPitch(float yaw, float pitch)
    {
        if (yawRest == null || yawRest.Length != yawParts.Length || pitchRest.Length != pitchParts.Length)
        {
            StoreRest();
        }
        for (int i = 0; i < yawParts.Length; i++)
        {
            if (yawParts[i] != null)
            {
                yawParts[i].localRotation = yawRest[i] * Quaternion.Euler(0f, yaw, 0f);
            }
        }
        for (int i = 0; i < pitchParts.Length; i++)
        {
            if (pitchParts[i] != null)
            {
                pitchParts[i].localRotation = pitchRest[i] * Quaternion.Euler(pitch, 0f, 0f);
            }
        }
    }
}
