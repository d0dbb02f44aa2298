using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers shared by the in-mission scripts.
/// </summary>
public static class StaticMethods
{
    // The controller whose stage was already ended, so later Die coroutines of the same mission do
    // nothing.
    static GameController endedStage;

    /// <summary>
    /// The end of a mission, run as a coroutine: after delay seconds GameController.EndStage runs,
    /// once per mission. A failure the controller has recorded plays the mission's failed message
    /// first. A mission ended from outside the controller (the player lost, the carrier sunk) is
    /// first ended through it, as completed or as an instant failure, which starts the end again.
    /// </summary>
    public static IEnumerator Die(float delay, bool success)
    {
        GameController controller = GameController.Instance;
        if (!success && controller != null && controller.MissionEnded)
        {
            PlayFailedMessage();
        }

        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        controller = GameController.Instance;
        if (controller == null || controller == endedStage)
        {
            yield break;
        }

        if (!controller.MissionEnded)
        {
            if (success)
            {
                controller.MissionCompleted();
            }
            else
            {
                controller.MissionInstantFailed();
            }
            yield break;
        }

        endedStage = controller;
        controller.EndStage();
    }

    static void PlayFailedMessage()
    {
        MissionManager manager = MissionManager.Instance;
        if (manager != null && manager.CurrentMission != null)
        {
            manager.CurrentMission.FailedMessage();
        }
    }
}
