/// <summary>
/// One mission entry of a campaign's info container: the mission, the campaign it is shown in and
/// its lock flags.
/// </summary>
[System.Serializable]
public class MInfo
{
    public Mission mission;

    /// <summary>Set when the list is built (SelectMissionMenu.CreateBtnItemsData).</summary>
    public Campaign campaign;

    /// <summary>Shown locked with a coming-soon message.</summary>
    public bool commingSoon;

    /// <summary>Locked in the free version, whatever the progress.</summary>
    public bool freeLocked;
}
