/*
 * Gives access to the missions and tips of one inspector-assigned campaign; both getters read
 * through getCampaign, so it must be assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionPack : MonoBehaviour {
    public Campaign specialMissionFreeCampaign;
    public Campaign getCampaign()
    {
        return specialMissionFreeCampaign;
    }
    public List<Mission> GetMissions()
    {
        return getCampaign().missions;
    }
    public string[] GetTips()
    {
        return getCampaign().GetTips();
    }

}
