using System.Collections;
using Firebase;
using UnityEngine;
using UnityEngine.Events;

/// <summary>OnFirebaseAvailable.cs
/// <para> Use this to invoke what to do in case of firebase is working or not
/// </para>
/// </summary>
public class OnFirebaseAvailable : MonoBehaviour
{
    /// <summary>Seconds to wait to check if firebase is ready</summary>
    public float waitToCheck;
    /// <summary>Triggered if firebase is ready to work</summary>
    public UnityEvent onAvailable;
    /// <summary>Triggered if not</summary>
    public UnityEvent onUnavailable;

    /// <summary>
    /// Static, so RemoteConfigManager can read it through Ready without a reference to this
    /// component.
    /// </summary>
    private static bool _ready = false;
    private volatile bool _finished = false;

    public static bool Ready => _ready;

    private IEnumerator Start()
    {
        // Reset on every Start, so Ready stays false until this check completes again.
        _ready = false;
        _finished = false;
        DontDestroyOnLoad(gameObject);

        if (waitToCheck > 0)
            yield return new WaitForSeconds(waitToCheck);

        Debug.Log("[RALVEVAN] Starting firebase check.");

        // The continuation may run off the main thread, so it only sets flags. The UnityEvents are
        // raised later from Update.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                _ready = true;
                _finished = true;
            }
            else
            {
                _finished = true;
                _ready = false;
            }
        });
    }

    private void Update()
    {
        if (_finished)
        {
            if (_ready)
                onAvailable.Invoke();
            else
                onUnavailable.Invoke();

            // Disabling stops Update, so exactly one of the two events fires, and only once.
            enabled = false;
        }
    }
}
