/*
 * Waits waitTime seconds after start, then sets up the shared rewarded video manager with adinfo
 * and loads a video.
 */
using UnityEngine;
using System.Collections;

namespace AD{
public class RewardedADsStarter : MonoBehaviour
{
    public AdInfo adinfo;
    public float waitTime;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(waitTime);
        RewardedADsManager.Instance.Setup(adinfo); 
        RewardedADsManager.Instance.Load();
    }
}
}
