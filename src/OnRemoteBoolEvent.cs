using System;
using UnityEngine;
using UnityEngine.Events;

public class OnRemoteBoolEvent : MonoBehaviour
{
    [Serializable]
    public class KeyEvent
    {
        public string key;
        public UnityEvent evt;
    }

    /// <summary>If should check on Start function</summary>
    public bool checkOnStart;
    /// <summary>If should check on Awake function</summary>
    public bool checkOnAwake;
    /// <summary>Default value if the key is not on Remote Config</summary>
    public bool defaultValue;
    /// <summary>Seconds to wait before check the Remote Config Bool</summary>
    public float waitToCheck;

    /// <summary>Array of key that triggers the Unity Event</summary>
    public KeyEvent[] events;

    private void Awake()
    {
        // If checkOnAwake and checkOnStart are both set, Check runs twice and the events can fire
        // twice.
        if (checkOnAwake)
        {
            // A wait of zero or less checks at once instead of scheduling the check.
            if (waitToCheck > 0)
                Invoke(nameof(Check), waitToCheck);
            else
                Check();
        }
    }

    private void Start()
    {
        if (checkOnStart)
        {
            if (waitToCheck > 0)
                Invoke(nameof(Check), waitToCheck);
            else
                Check();
        }
    }

    /// <summary>
    /// Function to ask to RemoteConfigManager if the key's value is true or false, and then trigger the unity event
    /// </summary>
    public void Check()
    {
        // Every entry whose key reads true fires its event. Entries that read false fire nothing.
        for (var i = 0; i < events.Length; i++)
        {
            // The same defaultValue applies to every key. It is used for unknown keys and before a
            // fetch completes.
            if (RemoteConfigManager.GetBool(events[i].key, defaultValue))
            {
                events[i].evt.Invoke();
                Debug.Log("[RALVEVAN] Invoking event for: " + events[i].key);
            }
        }
    }
}
