/*
 * Raises onEnter and onExit for trigger contacts, optionally only for colliders tagged filterTag.
 * It can also deactivate its own GameObject after either event.
 */
using UnityEngine;

public class OnTriggerEvent : MonoBehaviour {
    
    public bool filterByTag;
    public bool disableAfterEnter;
    public bool disableAfterExit;
    public string filterTag;
    
    public UnityEngine.Events.UnityEvent onEnter;
    public UnityEngine.Events.UnityEvent onExit;
    
    void OnTriggerEnter(Collider other)
    {
        if(filterByTag && !other.CompareTag(filterTag))
        {
            return;
        }
        onEnter.Invoke();
        if (disableAfterEnter)
        {
            // The event fires before deactivation, so listeners run even when the object switches
            // itself off.
            gameObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (filterByTag && !other.CompareTag(filterTag))
        {
            return;
        }
        onExit.Invoke();
        if (disableAfterExit)
        {
            gameObject.SetActive(false);
        }
    }
}
