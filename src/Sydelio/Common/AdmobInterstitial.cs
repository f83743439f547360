/*
 * Shows AdMob interstitials; each request makes a fresh InterstitialAd, since a shown one cannot load again.
 */
using System;
using GoogleMobileAds.Api;
using Sydelio.Common;
using UniRx;

public class AdmobInterstitial : IAds
{
    private const string Control = Const.AdmobAdsControl;

    private readonly string unitId;
    /// <summary>
    /// Replaced on every Request; the old one is destroyed first.
    /// </summary>
    private InterstitialAd interstitial;
    private bool isRequesting;
    private int retry;
    private string position = Const.DefaultPosition;
    /// <summary>
    /// Set only when an ad actually shows and cleared on close, so one close runs the callback
    /// once.
    /// </summary>
    private Action onAdCompleted;
    /// <summary>
    /// Kept for HandleClosed, which passes it to Const.CallCallBack.
    /// </summary>
    private double delayAction;

    public AdmobInterstitial(string unitId)
    {
        this.unitId = unitId;
        // The first load starts at construction.
        Request();
    }

    public void Request()
    {
        // Null only on the first call, from the constructor.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        isRequesting = true;
        interstitial = new InterstitialAd(unitId);
        // Handlers go on each new ad object, since every Request makes one.
        interstitial.OnAdLoaded += HandleLoaded;
        interstitial.OnAdFailedToLoad += HandleFailedToLoad;
        interstitial.OnAdOpening += HandleOpening;
        interstitial.OnAdClosed += HandleClosed;
        Const.LogAds(Control, Const.AdsType.Interstitial, Const.AdsAction.Request, position);
        interstitial.LoadAd(Const.GetAdRequest());
    }

    public void Close()
    {
    }

    public void Show(string position, Action onAdCompleted, Action onSkipOrFailed, double delayOpen, double delayAction)
    {
        this.position = position;
        this.delayAction = delayAction;
        // The delay runs in real time on the main thread, so a paused game still opens the ad.
        Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, TimeSpan.FromSeconds(delayOpen), time =>
        {
            // Without a loaded ad, onSkipOrFailed runs with Failed, and no new load is started
            // here.
            if (interstitial.IsLoaded())
            {
                // Stored only when the ad is shown, for HandleClosed to call.
                this.onAdCompleted = onAdCompleted;
                interstitial.Show();
            }
            else
            {
                Const.CallCallBack(onSkipOrFailed, Control, Const.AdsType.Interstitial, Const.AdsAction.Failed, position, delayAction);
            }
        });
    }

    public bool IsLoaded(bool logIfNotLoaded = false)
    {
        // Asks the current ad object, so a fresh Request reads as not loaded until its load ends.
        bool result = interstitial.IsLoaded();
        if (!result && logIfNotLoaded)
        {
            Const.LogAds(Control, Const.AdsType.Interstitial, Networks.IsInternetConnection() ? Const.AdsAction.Unavailable : Const.AdsAction.NoNetwork, position);
        }

        return result;
    }

    public bool IsRequesting()
    {
        return isRequesting;
    }

    private void HandleLoaded(object sender, EventArgs args)
    {
        isRequesting = false;
        retry = 0;
        Const.LogAds(Control, Const.AdsType.Interstitial, Const.AdsAction.Loaded, position);
        EventDispatcher.Dispatch<AdsEvent.OnInterstitialLoaded>();
    }

    private void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isRequesting = false;
        Logs.LogErrorFormat("[ADS] {0}_{1} failed to load: {2}", Control, Const.AdsType.Interstitial.FastToString(), args.Message);
        EventDispatcher.Dispatch<AdsEvent.OnInterstitialFailed>();
        // Waits Const.GetRetryTime(retry) seconds of real time, then requests again; retry++
        // passes 0 on the first failure and 1 on the next.
        Scheduler.MainThreadIgnoreTimeScale.Schedule(TimeSpan.FromSeconds(Const.GetRetryTime(retry++)), Request);
    }

    private void HandleOpening(object sender, EventArgs args)
    {
        EventDispatcher.Dispatch<AdsEvent.OnInterstitialOpen>();
    }

    private void HandleClosed(object sender, EventArgs args)
    {
        Const.LogAds(Control, Const.AdsType.Interstitial, Const.AdsAction.Completed, position);
        // Completion is reported on close, not on open, with the delayAction that Show stored.
        Const.CallCallBack(onAdCompleted, Control, Const.AdsType.Interstitial, Const.AdsAction.Completed, position, delayAction);
        // Cleared so a later close cannot repeat this callback.
        onAdCompleted = null;
        EventDispatcher.Dispatch<AdsEvent.OnInterstitialClose>();
        // Starts the next load right away, so an ad can be ready for the next Show.
        Request();
    }
}
