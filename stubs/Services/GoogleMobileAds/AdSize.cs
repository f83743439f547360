// Stand-in for GoogleMobileAds.Api.AdSize (Google Mobile Ads v3).
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }
}
