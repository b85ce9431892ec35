// Stand-in for the Google Mobile Ads plugin: only named by the banner client interface.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }
}
