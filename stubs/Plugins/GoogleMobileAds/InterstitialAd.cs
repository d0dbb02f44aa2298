// Stand-in for the Google Mobile Ads SDK (an outside ad service, not rebuilt): src only declares a field of this type and calls none of its members.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
    }
}
