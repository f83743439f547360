// Stand-in for GoogleMobileAds.Api.AdFailedToLoadEventArgs (Google Mobile Ads v3); the stand-in never fails a load.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
