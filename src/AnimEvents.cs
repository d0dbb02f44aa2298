/*
 * Maps names set in the inspector to UnityEvents so a caller can fire one by name. Awake builds
 * the lookup dictionary once. CallEventByName logs an error and does nothing when the table was
 * never built or the name is missing.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class AnimEvents : MonoBehaviour {

    [System.Serializable]
    public class AnimNameEventPair {
        public string name;
        public UnityEvent evt;
    }

    public AnimNameEventPair[] events;
    Dictionary<string, UnityEvent> eventDict;

    void Awake() {

        // With no entries the dictionary stays null, and CallEventByName then reports that as an
        // error.
        if (events == null || events.Length == 0) return;

        eventDict = new Dictionary<string, UnityEvent>();

        for (int i = 0; i < events.Length; i++) {

            // Dictionary.Add throws on a repeated key, so every entry's name must be unique or
            // Awake stops partway through.
            eventDict.Add(events[i].name, events[i].evt);
        }

    }

    public void CallEventAtIndex(int index) { }

    public void CallEventByName(string evtName) {

        if (eventDict == null) {
            Debug.LogError("eventDict is null");
            return;
        }

        if ( ! eventDict.ContainsKey(evtName)) {
            Debug.LogError("eventDict does not contains key: " + evtName);
            return;
        }

        eventDict[evtName].Invoke();
    }
}
