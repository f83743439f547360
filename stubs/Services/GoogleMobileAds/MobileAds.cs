// Stand-in for GoogleMobileAds.Api.MobileAds (Google Mobile Ads v3): nothing to set up in process.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }
}
