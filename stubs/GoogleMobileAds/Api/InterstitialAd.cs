// Stand-in for the Google Mobile Ads plugin: an interstitial works through its native client, here
// the ad service's stand-in.
namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public class InterstitialAd
    {
        private readonly IGoogleMobileAdsInterstitialClient client = new InterstitialClient();

        public InterstitialAd(string adUnitId)
        {
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            client.LoadAd(request);
        }

        public bool IsLoaded()
        {
            return client.IsLoaded();
        }

        public void Show()
        {
            client.ShowInterstitial();
        }
    }
}
