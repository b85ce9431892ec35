// Stand-in for the ad service behind the Google Mobile Ads plugin: no ad is fetched. A request
// loads at once, and showing prints a line.
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using UnityEngine;

    internal class InterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        private bool loaded;

        public void CreateInterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Shown only when loaded; a shown ad is no longer loaded.
        /// </summary>
        public void ShowInterstitial()
        {
            if (loaded)
                Debug.Log("interstitial shown");
            loaded = false;
        }

        public void DestroyInterstitial()
        {
            loaded = false;
        }
    }
}
