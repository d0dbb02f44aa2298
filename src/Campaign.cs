using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A campaign: its name, the globe container prefab with its mission markers, its missions in list
/// order, loading tips and whether it is sold as an in-app purchase.
/// </summary>
public class Campaign : MonoBehaviour
{
    public string campaign_name;

    /// <summary>Prefab with an MInfoContainer, placed on the globe when the campaign is chosen.</summary>
    public GameObject infoContainerPrefab;

    public List<Mission> missions = new List<Mission>();

    public string[] tips = new string[0];

    /// <summary>Some missions cost coins to rent unless the campaign was bought.</summary>
    public bool hasRentalMissions;

    public bool isIAP;

    /// <summary>Store id of the campaign purchase (read by WeldaNoIAP.HasCampaign).</summary>
    public string IAP_StoreID;

    public List<Mission> GetMissionsList()
    {
        return missions;
    }

    public string[] GetTips()
    {
        return tips;
    }
}
