/*
 * Screen edges where a banner ad can sit: top or bottom.
 */
namespace GoogleMobileAds.Api
{

    public enum AdPosition
    {
        Top,
        Bottom
    }
}
