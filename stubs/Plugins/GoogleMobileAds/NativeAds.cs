// Stand-in for the Google Mobile Ads SDK (an outside ad service, not rebuilt): native ads load at once with placeholder texts and blank images; no network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdLoader
    {
        AdLoader() { }

        public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>Reports a loaded placeholder ad at once, on the caller's thread.</summary>
        public void LoadAd(AdRequest request)
        {
            var handler = OnUnifiedNativeAdLoaded;
            if (handler != null)
                handler(this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd() });
        }

        public class Builder
        {
            public Builder(string adUnitId) { }

            public Builder ForUnifiedNativeAd() { return this; }

            public AdLoader Build() { return new AdLoader(); }
        }
    }

    public class UnifiedNativeAdEventArgs : EventArgs
    {
        public UnifiedNativeAd nativeAd { get; set; }
    }

    /// <summary>A placeholder native ad: fixed texts and blank textures (a square icon, a small AdChoices logo, one landscape image).</summary>
    public class UnifiedNativeAd
    {
        readonly Texture2D icon = new Texture2D(128, 128);
        readonly Texture2D adChoicesLogo = new Texture2D(32, 32);
        readonly List<Texture2D> images = new List<Texture2D> { new Texture2D(512, 256) };

        internal UnifiedNativeAd() { }

        public string GetHeadlineText() { return "Ad headline"; }
        public string GetBodyText() { return "Ad body"; }
        public string GetCallToActionText() { return "Install"; }
        public string GetStore() { return "Store"; }

        public Texture2D GetIconTexture() { return icon; }
        public Texture2D GetAdChoicesLogoTexture() { return adChoicesLogo; }
        public List<Texture2D> GetImageTextures() { return new List<Texture2D>(images); }

        /// <summary>Registering an object for click tracking succeeds for any object that is there.</summary>
        public bool RegisterIconImageGameObject(GameObject gameObject) { return gameObject != null; }
        public bool RegisterHeadlineTextGameObject(GameObject gameObject) { return gameObject != null; }
        public bool RegisterBodyTextGameObject(GameObject gameObject) { return gameObject != null; }
        public bool RegisterCallToActionGameObject(GameObject gameObject) { return gameObject != null; }

        /// <summary>The number of objects registered.</summary>
        public int RegisterImageGameObjects(List<GameObject> gameObjects)
        {
            int count = 0;
            if (gameObjects != null)
                foreach (GameObject go in gameObjects)
                    if (go != null) count++;
            return count;
        }
    }
}
