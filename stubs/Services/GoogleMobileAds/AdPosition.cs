// Stand-in for GoogleMobileAds.Api.AdPosition (Google Mobile Ads v3).
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }
}
