/*
 * Events an ad client raises: loaded, load failure, opened, closing, closed, leaving the app.
 */
namespace GoogleMobileAds.Common
{
    internal interface IAdListener
    {
        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
