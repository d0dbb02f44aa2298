using UnityEngine;

/// <summary>
/// Root of a campaign's globe prefab: its mission entries in list order and, among its children,
/// one MissionInfo marker per entry in the same order.
/// </summary>
public class MInfoContainer : MonoBehaviour
{
    public MInfo[] missionInfos = new MInfo[0];

    private MissionInfo[] infos = new MissionInfo[0];

    /// <summary>
    /// Finds the markers and gives each its entry; menuMode false is the touch globe, true the list
    /// menu.
    /// </summary>
    public void SetupMI(RotateDragSphere earth, Transform lookAt, bool menuMode)
    {
        infos = GetComponentsInChildren<MissionInfo>(true);
        for (int i = 0; i < infos.Length; i++)
        {
            MInfo info = i < missionInfos.Length ? missionInfos[i] : null;
            infos[i].Setup(info, earth, lookAt, menuMode);
        }
    }

    public MissionInfo[] GetInfos()
    {
        return infos;
    }

    public void SetAllActive(bool active)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i] != null)
            {
                infos[i].gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Closes the markers' dialogs and forgets them, before the container is destroyed.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i] != null)
            {
                infos[i].HideDialog();
            }
        }
        infos = new MissionInfo[0];
    }
}
