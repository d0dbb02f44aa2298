using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's event counter (its analytics hub): each event is counted in memory and logged with
/// its count. It also knows how many started missions in a row have failed.
/// </summary>
public class GameEventsManager
{
    private static GameEventsManager instance;

    public static GameEventsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameEventsManager();
            }

            return instance;
        }
    }

    private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

    private int consecutiveMissionsFailed;
    private bool missionBegan;
    private bool currentMissionFailed;

    /// <summary>
    /// Failed missions since the last started mission that did not fail (won, skipped or quit);
    /// the mission being flown counts once it has failed.
    /// </summary>
    public int ConsecutiveMissionsFailed
    {
        get { return consecutiveMissionsFailed; }
    }

    public void BeganMission(string missionName)
    {
        if (missionBegan && !currentMissionFailed)
        {
            consecutiveMissionsFailed = 0;
        }

        missionBegan = true;
        currentMissionFailed = false;

        Count("BeganMission", missionName);
    }

    /// <summary>
    /// A mission counts as failed once, however often its failure is reported.
    /// </summary>
    public void MissionFailed(MissionResult result)
    {
        if (!currentMissionFailed)
        {
            currentMissionFailed = true;
            consecutiveMissionsFailed++;
        }

        if (result == null)
        {
            Count("MissionFailed", "in a row: " + consecutiveMissionsFailed);
            return;
        }

        Count("MissionFailed", result.name + ", " + result.difficult + ", " + result.airplaneName
            + ", in a row: " + consecutiveMissionsFailed);
    }

    public void QuitMission(string missionName, string airplaneName)
    {
        Count("QuitMission", missionName + ", " + airplaneName);
    }

    public void Died(string missionName, string airplaneName)
    {
        Count("Died", missionName + ", " + airplaneName);
    }

    public void DivedDown(string missionName, string airplaneName, string controlType)
    {
        Count("DivedDown", missionName + ", " + airplaneName + ", " + controlType);
    }

    public void RetriedMissionFailed(string missionName, string airplaneName)
    {
        Count("RetriedMissionFailed", missionName + ", " + airplaneName);
    }

    public void DidNotRetriedMissionFailed(string missionName, string airplaneName)
    {
        Count("DidNotRetriedMissionFailed", missionName + ", " + airplaneName);
    }

    public void ChoosedMission(string missionName)
    {
        Count("ChoosedMission", missionName);
    }

    /// <summary>
    /// The kill is logged with the achievement ids the enemy carries, if any.
    /// </summary>
    public void EnemyKilled(EnemyKilledEvent enemyEvent)
    {
        var ids = new List<string>();

        if (enemyEvent != null && enemyEvent.IsValid())
        {
            foreach (var achievement in enemyEvent.achievements)
            {
                if (achievement != null && achievement.AchievementIDs != null)
                {
                    ids.AddRange(achievement.AchievementIDs);
                }
            }
        }

        Count("EnemyKilled", string.Join(", ", ids.ToArray()));
    }

    public void WentToMissionWithoutAmmo()
    {
        Count("WentToMissionWithoutAmmo", null);
    }

    public void OpenedIAPStore()
    {
        Count("OpenedIAPStore", null);
    }

    public void ClosedIAPStore()
    {
        Count("ClosedIAPStore", null);
    }

    public void BoughtAirplane(string airplaneName)
    {
        Count("BoughtAirplane", airplaneName);
    }

    private void Count(string eventName, string details)
    {
        int count;
        counts.TryGetValue(eventName, out count);
        count++;
        counts[eventName] = count;

        Debug.Log("GameEvent " + eventName + " #" + count + (string.IsNullOrEmpty(details) ? "" : ": " + details));
    }
}
