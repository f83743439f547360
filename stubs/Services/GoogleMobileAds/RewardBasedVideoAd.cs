// Stand-in for GoogleMobileAds.Api.RewardBasedVideoAd (Google Mobile Ads v3): loads on the next frame; when shown it opens and starts at once, then rewards and closes on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private bool loaded;

        static RewardBasedVideoAd()
        {
            EngineHost.Resetting += () => instance = null;
        }

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            // The request and ad unit id are ignored and loading always succeeds, so
            // OnAdFailedToLoad never fires here, whereas a real ad can fail to load.
            StandInFrames.Next(() =>
            {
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
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            StandInFrames.Next(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
