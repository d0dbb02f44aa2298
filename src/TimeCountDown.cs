using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down the current mission's time limit (Mission.timeLimitSec) and shows it; at zero the
/// mission times out (Mission.TimeOut). A mission with no limit disables it at start.
/// </summary>
public class TimeCountDown : MonoBehaviour
{
    static TimeCountDown instance;

    public static TimeCountDown Instance { get { return instance; } }

    public Text timeTxt;

    Mission mission;
    float remaining;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        mission = MissionManager.Instance != null ? MissionManager.Instance.CurrentMission : null;
        if (mission == null || mission.timeLimitSec <= 0)
        {
            Disable();
            return;
        }
        remaining = mission.timeLimitSec;
        ShowTime();
    }

    void Update()
    {
        remaining -= Time.deltaTime;
        if (remaining <= 0)
        {
            remaining = 0;
            ShowTime();
            Disable();
            mission.TimeOut();
            return;
        }
        ShowTime();
    }

    void ShowTime()
    {
        timeTxt.text = Timer.FormatFloatTime(remaining);
    }

    /// <summary>
    /// Stops the countdown and hides it (the mission has ended).
    /// </summary>
    public void Disable()
    {
        enabled = false;
        if (timeTxt != null)
        {
            timeTxt.gameObject.SetActive(false);
        }
    }
}
