using UnityEngine;

namespace AD
{
    /// <summary>
    /// Inspector data of one ad placement: its kind and the ad unit id of each platform.
    /// </summary>
    [System.Serializable]
    public class AdInfo
    {
        /// <summary>What the placement shows; Singleton keeps a banner up until Hide, the others show once.</summary>
        public enum AdType
        {
            Banner,
            Interstitial,
            Rewarded,
            Native
        }

        public AdType type;
        public string androidAdUnit;
        public string iosAdUnit;

        /// <summary>
        /// The ad unit id for the platform the game runs on (iOS id on iPhone, Android id elsewhere).
        /// </summary>
        public string GetAdUnit()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return iosAdUnit;
            }
            return androidAdUnit;
        }
    }
}
