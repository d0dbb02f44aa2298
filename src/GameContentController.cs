using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's content: every campaign and, through them, every mission.
/// </summary>
public class GameContentController : MonoBehaviour
{
    public Campaign[] campaigns = new Campaign[0];

    /// <summary>
    /// The campaign with that name, or null.
    /// </summary>
    public Campaign GetCampaign(string campaignName)
    {
        for (int i = 0; i < campaigns.Length; i++)
        {
            if (campaigns[i] != null && campaigns[i].campaign_name == campaignName)
            {
                return campaigns[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A new list of the campaign's missions; empty when no campaign has that name.
    /// </summary>
    public List<Mission> GetMissionsFromCampaign(string campaignName)
    {
        Campaign camp = GetCampaign(campaignName);
        if (camp == null)
        {
            Debug.Log("Campaign not found: " + campaignName);
            return new List<Mission>();
        }
        return new List<Mission>(camp.GetMissionsList());
    }

    /// <summary>
    /// A new list of the missions of every campaign, in campaign order.
    /// </summary>
    public List<Mission> GetAllMissions()
    {
        List<Mission> all = new List<Mission>();
        for (int i = 0; i < campaigns.Length; i++)
        {
            if (campaigns[i] != null)
            {
                all.AddRange(campaigns[i].GetMissionsList());
            }
        }
        return all;
    }
}
