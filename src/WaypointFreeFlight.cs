using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A ring of the landing trail: when the player flies through its trigger it reports itself through
/// reachedWaypoint. LandingManager chains the rings through next and switches them on and off.
/// </summary>
public class WaypointFreeFlight : MonoBehaviour
{
    public WaypointFreeFlight next;

    public WaypointFreeFlightEvent reachedWaypoint;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }
        reachedWaypoint.Invoke(this);
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
