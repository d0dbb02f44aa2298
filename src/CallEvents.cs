/*
 * Holds a list of named UnityEvents that can be fired all at once or by name, skipping entries
 * whose event is null.
 */
using UnityEngine;
using UnityEngine.Events;

public class CallEvents : MonoBehaviour {

    [System.Serializable]
    public class EventName {

        public string name;
        public UnityEvent evt;

        public void Invoke() {
            if (evt != null)
                evt.Invoke();
        }
    }

    public EventName[] events;

    public void CallAll() {

        if (events == null || events.Length == 0) return;

        foreach (EventName en in events)
            en.Invoke();
    }

    public void CallByName(string name) {

        for (int i = 0; i < events.Length; i++) {

            // Only the first entry with a matching name is invoked, later duplicates are ignored,
            // and an unknown name does nothing.
            if (string.Equals(name, events[i].name)) {
                events[i].Invoke();
                return;
            }
        }

    }


}
