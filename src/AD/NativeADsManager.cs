/*
 * Holds at most one loaded Google Mobile Ads unified native ad and hands its assets out to UI
 * code. Callers first pass an AdInfo to Setup, then call Load, which builds an AdLoader for that
 * ad unit. The loader's callbacks store the ad on success or clear it on failure. IsLoaded only
 * tests whether an ad is stored, and each asset getter and RegisterGameObjects returns null or
 * does nothing until one is. Instance creates a shared object lazily, but other components can
 * also add their own copies of this manager.
 */
using UnityEngine;
using System.Collections.Generic;
using BirdsVSPigs;

namespace AD
{
    public class NativeADsManager : MonoBehaviour
    {

        /// <summary>
        /// Backing field for Instance; it starts null, so the first read of Instance builds the
        /// object.
        /// </summary>
        private static NativeADsManager instance;

        /// <summary>
        /// Ad configuration stored by Setup; RequestNativeAD reads its ad unit, so Setup must run
        /// before Load.
        /// </summary>
        private AdInfo adinfo;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static NativeADsManager Instance {
            // On first use this creates a GameObject carrying the manager and marks it
            // DontDestroyOnLoad, so the same manager survives scene loads; later reads return that
            // object.
            get {
                if (instance == null) {
                    var go = new GameObject("NativeADsManager");
                    instance = go.AddComponent<NativeADsManager>();
                    GameObject.DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        public AdInfo AdInfo
        {
            get {
                return adinfo;
            }
        }

        /// <summary>
        /// The loaded ad, set by HandleNativeAdLoaded and cleared by HandleNativeAdFailedToLoad;
        /// non-null is what IsLoaded reports as loaded.
        /// </summary>
        private GoogleMobileAds.Api.UnifiedNativeAd nativeAd;

        public void Setup(AdInfo adinfo) {
            this.adinfo = adinfo;
        }

        /// <summary>
        /// While an ad is stored no new request is made, so repeated Load calls keep the current ad
        /// rather than replacing it.
        /// </summary>
        private void RequestNativeAD() {
            if (nativeAd != null) {
                Debug.Log("BRG: Already have nativeAd");
                return;
            }
            Debug.Log("BRG: Requesting video");
            

            GoogleMobileAds.Api.AdLoader adLoader = new GoogleMobileAds.Api.AdLoader.Builder(adinfo.GetAdUnit())
                .ForUnifiedNativeAd()
                .Build();
            // Handlers are attached before LoadAd so they are in place when this request
            // completes.
            adLoader.OnUnifiedNativeAdLoaded += this.HandleNativeAdLoaded;
            adLoader.OnAdFailedToLoad += this.HandleNativeAdFailedToLoad;

            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
                .AddTestDevice("YOUR_TEST_DEVICE_ID")
                .Build();
            
            adLoader.LoadAd(request);
        }

        public void Load() {
           RequestNativeAD();
        }

        public void Show() {
            
        }

        /// <summary>
        /// Does nothing until an ad is loaded; null arguments are skipped, and a registration the
        /// ad rejects is only logged.
        /// </summary>
        public void RegisterGameObjects(GameObject icon, GameObject headline, GameObject bodyText, GameObject callToAction, List<GameObject> imageObjects)
        {
            if (!IsLoaded()) {
                return;
            }
            if (icon != null && !nativeAd.RegisterIconImageGameObject(icon)) {
                Debug.Log("BRG: Error registering Native Icon.");
            }
            if (callToAction != null) {
                if (!nativeAd.RegisterCallToActionGameObject(callToAction)) {
                    Debug.Log("BRG: Error registering Native callToAction.");
                }else {
                    return;
                }
            }
            if (headline != null) {
                if (!nativeAd.RegisterHeadlineTextGameObject(headline)) {
                    Debug.Log("BRG: Error registering Native headline.");
                }else {
                    return;
                }
            }
            if (bodyText != null) {
                if (!nativeAd.RegisterBodyTextGameObject(bodyText)) {
                    Debug.Log("BRG: Error registering Native bodyText.");
                }else {
                    return;
                }
            }
            if (imageObjects != null) {
                nativeAd.RegisterImageGameObjects(imageObjects);
            }
        }

        public bool IsLoaded() {
            return nativeAd != null;
        }

        public void HandleNativeAdLoaded(object sender, GoogleMobileAds.Api.UnifiedNativeAdEventArgs args)
        {
            nativeAd = args.nativeAd;
            Debug.Log("BRG: Native ad Loaded. Store: " + args.nativeAd.GetStore());
        }

        /// <summary>
        /// Clearing the ad makes IsLoaded false again; no new request is started here.
        /// </summary>
        void HandleNativeAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
        {
            nativeAd = null;
            Debug.Log("BRG: Native ad failed to load: " + args.Message);
        }

        void WaitAndLoad(float time) {
            Invoke("Load", time);
        }

        /// <summary>
        /// Each asset getter returns null before an ad is loaded instead of touching nativeAd.
        /// </summary>
        public Texture2D GetIconTexture() {
            if (!IsLoaded()) {
                return null;
            }
            return nativeAd.GetIconTexture();
        }

        public Texture2D GetAdChoicesLogoTexture() {
            if (!IsLoaded()) {
                return null;
            }
            return nativeAd.GetAdChoicesLogoTexture();
        }
        
        public List<Texture2D> GetImageTextures() {
            if (!IsLoaded()) {
                return null;
            }
            return nativeAd.GetImageTextures();
        }

        public string GetHeadlineText() {
            if (!IsLoaded()) {
                return null;
            }
            return nativeAd.GetHeadlineText();
        }

        public string GetBodyText() {
            if (!IsLoaded()) {
                return null;
            }
            return nativeAd.GetBodyText();
        }

        public string GetCallToActionText() {
            if (!IsLoaded()) {
                return null;
            }
            return nativeAd.GetCallToActionText();
        }
    }
}
