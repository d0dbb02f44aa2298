/*
 * Keeps a list of missiles that target the player and drives the warning for it. TestProximity
 * polls the list, drops destroyed or inactive entries, finds the nearest distance, turns it into a
 * beep interval and toggles the HUD warning. ProximitySound plays the sound once per interval
 * while any missile remains. Missiles add and remove themselves through AddMissile and
 * RemoveMissile. When the mission ends, polling stops and the object deactivates, and that also
 * halts the sound coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissileDetection : MonoBehaviour
{
    List<Transform> targetingPlayer;
    static MissileDetection instance;
    public static MissileDetection Instance
    {
        get { return instance; }
    }

    float timeInterval;
    float alertTimeInterval;

    float lowerDistance;

    public float maximumDistance;
    public float minimumInterval;
    public float maximumInterval;

    GameController gameController;

    HUD hud;

    Transform playerTransf;

    public AudioSource audioSound;

    /// <summary>
    /// Only the first instance is stored. Later ones stay alive but are not reachable through
    /// Instance.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        gameController = GameController.Instance;
        playerTransf = MoverController.Instance.transform;
        hud = HUD.Instance;
        targetingPlayer = new List<Transform>();
        StartCoroutine("TestProximity");
        StartCoroutine("ProximitySound");
        timeInterval = 0.05f;
    }

    public void AddMissile(MissileControllerAI mc)
    {
        targetingPlayer.Add(mc.transform);
    }

    public void RemoveMissile(MissileControllerAI mc)
    {
        targetingPlayer.Remove(mc.transform);
    }

    /// <summary>
    /// Makes the HUD show and hide calls happen once per transition rather than on every poll.
    /// </summary>
    bool showingMsg;

    IEnumerator TestProximity()
    {
        while (!gameController.MissionEnded)
        {
            lowerDistance = float.MaxValue;
            // The loop walks backwards so that RemoveAt does not shift an unvisited entry into the
            // current index.
            for (int i = targetingPlayer.Count - 1; i >= 0; i--)
            {
                if (targetingPlayer[i] == null || targetingPlayer[i].gameObject.activeInHierarchy == false)
                {
                    targetingPlayer.RemoveAt(i);
                    continue;
                }

                float distance = Vector3.Distance(playerTransf.position, targetingPlayer[i].position);
                lowerDistance = distance < lowerDistance ? distance : lowerDistance;
            }

            if (targetingPlayer.Count > 0)
            {
                // Lerp clamps its t, so distances beyond maximumDistance give maximumInterval. For
                // example, with min 0.1, max 1, maximumDistance 1000 and a nearest missile at 250,
                // t is 0.25 and the interval is 0.325 s.
                alertTimeInterval = Mathf.Lerp(minimumInterval, maximumInterval, lowerDistance / maximumDistance);
                if (!showingMsg)
                {
                    showingMsg = true;
                    hud.ShowMissileWarning();
                }
            }
            else
            {
                if (showingMsg)
                {
                    showingMsg = false;
                    hud.HideMissileWarning();
                }
            }
            yield return new WaitForSeconds(timeInterval);
        }

        gameObject.SetActive(false);
    }

    IEnumerator ProximitySound()
    {
        while (true)
        {
            if (targetingPlayer.Count > 0)
            {
                audioSound.Play();
            }
            else
            {
                // With no missiles, the loop checks again every 0.5 s until a missile appears.
                alertTimeInterval = 0.5f;
            }
            yield return new WaitForSeconds(alertTimeInterval);
        }
    }
}
