/*
 * Raises onEnter and onExit for collisions. When filterByTag is set, only objects tagged filterTag
 * trigger them; otherwise every collision does.
 */
using UnityEngine;

public class OnCollisionEvent : MonoBehaviour {

    public bool filterByTag;
    public string filterTag;

    public UnityEngine.Events.UnityEvent onEnter;
    public UnityEngine.Events.UnityEvent onExit;

    void OnCollisionEnter(Collision collision)
    {
        if (filterByTag && !collision.gameObject.CompareTag(filterTag))
        {
            return;
        }
        onEnter.Invoke();
    }

    void OnCollisionExit(Collision collision)
    {
        if (filterByTag && !collision.gameObject.CompareTag(filterTag))
        {
            return;
        }
        onExit.Invoke();
    }
}
