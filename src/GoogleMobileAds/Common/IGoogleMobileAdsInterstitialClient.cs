/*
 * Interstitial calls a platform client provides: create for a unit id, load, check IsLoaded, show,
 * destroy.
 */
namespace GoogleMobileAds.Common 
{
    using GoogleMobileAds.Api;

    internal interface IGoogleMobileAdsInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);

        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();
    }
}
