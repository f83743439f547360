// Stand-in for GoogleMobileAds.Api.AdRequest (Google Mobile Ads v3): a request; every request fills.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
