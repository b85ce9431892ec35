/*
 * Banner calls a platform client provides: create from unit id, size and position, load, show,
 * hide, destroy.
 */
namespace GoogleMobileAds.Common 
{
    using GoogleMobileAds.Api;

    internal interface IGoogleMobileAdsBannerClient 
    {
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
