// Stand-in for the Google Mobile Ads SDK (an outside ad service, not rebuilt): the rewarded video loads at once and, shown,
// opens, starts, rewards RewardBasedVideoAd.RewardAmount (default 1) and closes; no network.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        /// <summary>Setting of the stand-in: the amount each shown video rewards.</summary>
        public static double RewardAmount = 1;

        static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        bool loaded;

        RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance { get { return instance; } }

        /// <summary>For tests only: the video service of a new run of the app (no handlers, nothing loaded).</summary>
        public static void ResetForTest() { instance = new RewardBasedVideoAd(); }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>Loads at once and raises OnAdLoaded on the caller's thread.</summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            Raise(OnAdLoaded, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>
        /// With a loaded video: opening, started, rewarded, closed, in that order, and the video is used up
        /// (a handler of closed may load the next one). With none loaded it does nothing, as the SDK does.
        /// </summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Raise(OnAdOpening, EventArgs.Empty);
            Raise(OnAdStarted, EventArgs.Empty);
            Raise(OnAdRewarded, new Reward { Type = "coins", Amount = RewardAmount });
            Raise(OnAdClosed, EventArgs.Empty);
        }

        void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null) handler(this, args);
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
