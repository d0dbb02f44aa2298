/*
 * Waits waitTime seconds after start, then hands adinfo to the shared native ad manager and starts
 * loading.
 */
using UnityEngine;
using System.Collections;

namespace AD{
    public class NativeADsStarter : MonoBehaviour
    {
        public AdInfo adinfo;
        public float waitTime;
        IEnumerator Start()
        {
            yield return new WaitForSeconds(waitTime);
            NativeADsManager.Instance.Setup(adinfo); 
            NativeADsManager.Instance.Load();
        }
    }
}
