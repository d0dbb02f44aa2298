// Stand-in for the Google Mobile Ads SDK (an outside ad service, not rebuilt): an ad request, built and passed on; nothing is sent anywhere.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>Why a load failed; the stand-in's loads never fail.</summary>
    public class AdFailedToLoadEventArgs : System.EventArgs
    {
        public string Message { get; set; }
    }
}
