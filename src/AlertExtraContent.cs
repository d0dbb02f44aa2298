/*
 * Once the player has completed the mission in checkAfterThisMission, shows a localized message
 * window when the scene starts, unless NewMission… wait
 */
using UnityEngine;

public class AlertExtraContent : MonoBehaviour
{

    public int checkAfterThisMission;
    public int extraMissionID;

    /// <summary>
    /// Static, so after one showing, every later Start of any instance returns at once for the rest
    /// of the process.
    /// </summary>
    static bool showedThisTime = false;

    void Start()
    {
        if (showedThisTime)
        {
            Debug.Log("Showed this time");
            return;
        }
        if (Player.Instance.CheckNewMissionMsgPlayer(extraMissionID))
        {
            Debug.Log("Already unlocked.");
        } else if (Player.Instance.IsMissionCompleted(checkAfterThisMission))
        {
            Debug.Log("Unlocking");
            string content = Localization.GlobalStr("FREE_EXTRAMSG");
            string title = Localization.GlobalStr("FREE_ULK_MIS");
            WindowMessage.Instance.Show(title, content);

            showedThisTime = true;
        }
    }
}
