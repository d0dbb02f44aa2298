using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The campaign choice of the mission screen: choosing a campaign hides this panel and hands the
/// campaign on (to SelectMission or SelectMissionMenu through onCampaignSelected); BackToCampaign
/// shows the panel again.
/// </summary>
public class CampaignSelector : MonoBehaviour
{
    public Campaign[] campaigns = new Campaign[0];

    public CampaignEvent onCampaignSelected = new CampaignEvent();
    public UnityEvent onShow = new UnityEvent();

    /// <summary>
    /// A campaign button: hands that campaign on.
    /// </summary>
    public void Select(int index)
    {
        if (index < 0 || index >= campaigns.Length || campaigns[index] == null)
        {
            Debug.LogError("Invalid campaign index: " + index);
            return;
        }
        gameObject.SetActive(false);
        onCampaignSelected.Invoke(campaigns[index]);
    }

    public void BackToCampaign()
    {
        gameObject.SetActive(true);
        onShow.Invoke();
    }
}
