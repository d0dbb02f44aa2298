/*
 * Wraps the Google Mobile Ads rewarded video singleton. Setup attaches this object's handlers to
 * that singleton and stores the AdInfo whose ad unit Load requests. Show plays a loaded video;
 * when the library reports a reward, OnGotReward subscribers receive a whole-number amount of at
 * least 1 and a new load is scheduled. A failed load is retried after 3 seconds and a closed video
 * starts a new load at once, so after Setup the manager keeps trying to have a video ready.
 */
using UnityEngine;
using System;
using BirdsVSPigs;

namespace AD
{
    public class RewardedADsManager : MonoBehaviour
    {
        /// <summary>
        /// Raised from the reward handler with the amount truncated to int and raised to at least
        /// 1; it is skipped when nothing is subscribed.
        /// </summary>
        public event Action<int> OnGotReward;

        private delegate void Callback();

        private static RewardedADsManager instance;

        public bool loadNewWhenClosed = true;

        private AdInfo adinfo;
        GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;
        /// <summary>
        /// Guards RegisterEvents so repeated Setup calls don't attach the same handlers again,
        /// which would run each handler several times per event.
        /// </summary>
        bool rewardBasedEventHandlersSet;
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static RewardedADsManager Instance {
            get {
                if (instance == null) {
                    var go = new GameObject("RewardManager");
                    instance = go.AddComponent<RewardedADsManager>();
                    GameObject.DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        /// <summary>
        /// Must be called before Load or Show, which both use rewardBasedVideo and adinfo; until
        /// then IsLoaded reports false.
        /// </summary>
        public void Setup(AdInfo adinfo){
            rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
            RegisterEvents();
            this.adinfo = adinfo;
        }


        private void RequestAdMobVW(){
            Debug.Log("BRG: Requesting video");
            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
                .Build();
            rewardBasedVideo.LoadAd(request, adinfo.GetAdUnit());
        }

        public void Load() {
            RequestAdMobVW();
        }

        public void Show() {
            Debug.Log("BRG: showing video");
            rewardBasedVideo.Show();
        }

        public bool IsLoaded() {
            if (rewardBasedVideo == null) {
                return false;
            }
            return rewardBasedVideo.IsLoaded();
        }

        /// <summary>
        /// The delay runs as a coroutine on this object, so it fires only while the object stays
        /// active.
        /// </summary>
        void WaitAndLoad(float time){
            StartCoroutine("WaitingToLoad",time);
        }

        System.Collections.IEnumerator WaitingToLoad(float time)
        {
            yield return new WaitForSeconds(time);
            Load();
        }

        #region BRG Video Rewards

        void RegisterEvents()
        {
            if (!rewardBasedEventHandlersSet)
            {
                // Called when an ad request has successfully loaded.
                rewardBasedVideo.OnAdLoaded               += HandleRewardBasedVideoLoaded;
                // Called when an ad request failed to load.
                rewardBasedVideo.OnAdFailedToLoad         += HandleRewardBasedVideoFailedToLoad;
                // Called when an ad is shown.
                rewardBasedVideo.OnAdOpening              += HandleRewardBasedVideoOpened;
                // Called when the ad starts to play.
                rewardBasedVideo.OnAdStarted              += HandleRewardBasedVideoStarted;
                // Called when the user should be rewarded for watching a video.
                rewardBasedVideo.OnAdRewarded             += HandleRewardBasedVideoRewarded;
                // Called when the ad is closed.
                rewardBasedVideo.OnAdClosed               += HandleRewardBasedVideoClosed;
                // Called when the ad click caused the user to leave the application.
                rewardBasedVideo.OnAdLeavingApplication   += HandleRewardBasedVideoLeftApplication;
                rewardBasedEventHandlersSet = true;
            }
        }

        public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoLoaded event received");
        }

        public void HandleRewardBasedVideoFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
            // Retries with no limit, so a unit that keeps failing is requested again every 3
            // seconds.
            WaitAndLoad(3);
        }

        public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoOpened event received");
            
        }

        public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoStarted event received");
        }

        public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoClosed event received");
            // Loading again right away lets a video be ready for the next Show.
            Load();
        }

        public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
        {
            string type = args.Type;
            double amount = args.Amount;
            Debug.Log("HandleRewardBasedVideoRewarded event received for "
                                   + amount.ToString() + " " + type);

            if(OnGotReward!=null){
                // Example: an amount of 2.7 gives 2, while 0.5, 0 or a negative amount gives 1, so
                // subscribers never see a zero reward.
                int rewardQty = (int)amount;
                if(rewardQty<=0){
                    rewardQty = 1;
                }
                OnGotReward(rewardQty);
            }
            WaitAndLoad(3);
        }

        public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
        {
            Debug.Log("HandleRewardBasedVideoLeftApplication event received");
        }
        #endregion
    }
}
