// Stand-in for GoogleMobileAds.Api.BannerView (Google Mobile Ads v3): loads on the next frame; nothing is drawn.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            StandInFrames.Next(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
