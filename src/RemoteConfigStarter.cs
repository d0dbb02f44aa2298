/*
 * Optionally triggers RemoteConfigManager setup from Start, either immediately or after
 * timeToStart seconds; Setup can also be called directly.
 */
using UnityEngine;

public class RemoteConfigStarter : MonoBehaviour
{

    public bool setupOnStart;
    public float timeToStart = 1f;

    private void Start()
    {
        if (setupOnStart)
        {
            if (timeToStart > 0)
                Invoke(nameof(Setup), timeToStart);
            else
                Setup();
        }
    }

    public void Setup()
    {
        RemoteConfigManager.Instance.Setup();
    }
}
