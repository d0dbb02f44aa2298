/*
 * Hooks for UI buttons: Show plays a rewarded video if one is ready and otherwise requests one.
 */
using UnityEngine;
using BirdsVSPigs;

public class VideoRewardsTest : MonoBehaviour
{
    public void Load()
    {
        AD.RewardedADsManager manager = AD.RewardedADsManager.Instance;
        manager.Load();
    }



    public void Show()
    {
        AD.RewardedADsManager manager = AD.RewardedADsManager.Instance;
        if (manager.IsLoaded())
        {
            manager.Show();
        }else{
            manager.Load();
        }
    }
}
