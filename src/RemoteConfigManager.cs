/*
 * Wraps Firebase Remote Config behind static getters that fall back to caller-supplied defaults.
 * Instance creates a persistent game object on first use and calls Setup. Setup does nothing until
 * OnFirebaseAvailable reports readiness, so a later call can retry. Once ready, it records the
 * cached keys and starts an asynchronous fetch; when the fetch completes, it activates the fetched
 * values, refreshes the key list and marks Firebase ready. Until that callback runs, every getter
 * returns its default, even for keys that are already cached.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.Events;

public class RemoteConfigManager : MonoBehaviour
{
    bool _firebaseReady = false;
    bool _fetched = false;

    bool _setupDone = false;

    List<string> _keys;

    private static RemoteConfigManager instance;

    public static RemoteConfigManager Instance
    {
        get
        {
            // The singleton is created lazily here; a RemoteConfigManager placed in a scene is
            // never assigned to instance.
            if (instance == null)
            {
                var remoteGameObject = new GameObject("RemoteConfigManager");
                instance = remoteGameObject.AddComponent<RemoteConfigManager>();
                DontDestroyOnLoad(remoteGameObject);
                instance.Setup();
            }

            return instance;
        }
    }

    public void Setup()
    {
        if (_setupDone)
            return;
        // Returning before _setupDone is set lets a later call try again once Firebase has become
        // ready.
        if (OnFirebaseAvailable.Ready == false) // firebase not on
        {
            Debug.Log("[RALVEVAN] Firebase not ready.");
            return;
        }

        _keys = new List<string>();
        // Keys cached on the device are recorded now, so they pass the key check, but the getters
        // still return defaults until _firebaseReady is set.
        _keys.AddRange(FirebaseRemoteConfig.Keys);

        var cachedValues = string.Empty;
        foreach (var k in FirebaseRemoteConfig.Keys)
        {
            string v = FirebaseRemoteConfig.GetValue(k).StringValue;
            cachedValues += k + ": " + v + "\n";
        }

        Debug.Log("[RALVEVAN] Cached configs: \n" + cachedValues);


        FirebaseRemoteConfig.FetchAsync().ContinueWith((fetchTask) =>
        {
            // The continuation does not check the task's status, so ActivateFetched runs whether
            // the fetch completed, failed or was canceled.
            FirebaseRemoteConfig.ActivateFetched();

            _keys.Clear();
            _keys.AddRange(FirebaseRemoteConfig.Keys);

            _fetched = true;
            _firebaseReady = true;

            var fetchedValues = string.Empty;
            foreach (var k in FirebaseRemoteConfig.Keys)
            {
                string v = FirebaseRemoteConfig.GetValue(k).StringValue;
                fetchedValues += k + ": " + v + "\n";
            }

            Debug.Log("[RALVEVAN] Fetched configs: \n" + fetchedValues);
        });

        Debug.Log("Loaded Remote config.");
        // _setupDone is set as soon as the fetch is started, so later Setup calls return at once
        // and never request another fetch.
        _setupDone = true;
    }

    protected void LoadDefaults()
    {
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        // The value is looked up once for the log message and again for the return value.
        Debug.Log(string.Format("[RALVEVAN] Remote Config - Get Value - [key: {0} value: {1}]", key, Instance.getBool(key, defaultValue)));
        return Instance.getBool(key, defaultValue);
    }

    public bool getBool(string key, bool defaultValue)
    {
        // A key missing from the recorded list, or no list at all because Setup has not yet
        // succeeded, yields the default.
        if (_keys == null || (_keys.Contains(key) == false))
            return defaultValue;
        if (_firebaseReady)
            return FirebaseRemoteConfig.GetValue(key).BooleanValue;
        else
            return defaultValue;
    }

    public static int GetInt(string key, int defaultValue)
    {
        Debug.Log(string.Format("[RALVEVAN] Remote Config - Get Value - [key: {0} value: {1}]", key, Instance.getInt(key, defaultValue)));
        return Instance.getInt(key, defaultValue);
    }

    public int getInt(string key, int defaultValue)
    {
        if (_keys == null || (_keys.Contains(key) == false))
            return defaultValue;
        // The long value is cast without a check, so numbers outside the int range wrap rather
        // than clamp.
        if (_firebaseReady)
            return (int)FirebaseRemoteConfig.GetValue(key).LongValue;
        else
            return defaultValue;
    }

    public static string GetString(string key, string defaultValue)
    {
        Debug.Log(string.Format("[RALVEVAN] Remote Config - Get Value - [key: {0} value: {1}]", key, Instance.getString(key, defaultValue)));
        return Instance.getString(key, defaultValue);
    }

    public string getString(string key, string defaultValue)
    {
        if (_keys == null || (_keys.Contains(key) == false))
            return defaultValue;
        if (_firebaseReady)
            return FirebaseRemoteConfig.GetValue(key).StringValue;
        else
            return defaultValue;
    }
}
