// Stand-in for GoogleMobileAds.Api.InterstitialAd (Google Mobile Ads v3): loads on the next frame; when shown it opens at once and closes on the next frame; a destroyed one stays silent.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool loaded;
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request)
        {
            StandInFrames.Next(() =>
            {
                if (destroyed)
                {
                    return;
                }

                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }

            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            StandInFrames.Next(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
