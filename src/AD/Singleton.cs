using System.Collections.Generic;
using UnityEngine;

namespace AD
{
    /// <summary>
    /// Scene ads service, reached through the static instance (null when no ads object is in the
    /// scene, so callers skip ads). Show puts a banner up until Hide, or plays an interstitial once;
    /// nothing is shown to an owner of the no-ads item.
    /// </summary>
    public class Singleton : MonoBehaviour
    {
        public static Singleton instance;

        // Ad units of the banners now up.
        private readonly HashSet<string> visibleBanners = new HashSet<string>();

        void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void Show(AdInfo info)
        {
            if (info == null)
            {
                Debug.Log("AD.Singleton: no ad info to show.");
                return;
            }

            if (WeldaNoIAP.HasNoADS())
            {
                Debug.Log("AD.Singleton: no-ads owner, " + info.type + " not shown.");
                return;
            }

            string unit = info.GetAdUnit();

            if (info.type == AdInfo.AdType.Banner)
            {
                if (visibleBanners.Add(unit ?? string.Empty))
                {
                    Debug.Log("AD.Singleton: banner shown (" + unit + ").");
                }
                return;
            }

            Debug.Log("AD.Singleton: " + info.type + " shown and closed (" + unit + ").");
        }

        public void Hide(AdInfo info)
        {
            if (info == null)
            {
                return;
            }

            string unit = info.GetAdUnit();

            if (visibleBanners.Remove(unit ?? string.Empty))
            {
                Debug.Log("AD.Singleton: banner hidden (" + unit + ").");
            }
        }
    }
}
