/*
 * Shows an AdMob banner at the bottom of the screen; a loaded banner stays hidden until Show.
 */
using System;
using GoogleMobileAds.Api;
using Sydelio.Common;
using UniRx;

public class AdmobBanner : IAds
{
    private const string Control = Const.AdmobAdsControl;

    private readonly BannerView bannerView;
    /// <summary>
    /// Set on the first successful load and never cleared, so later Show calls use the banner
    /// already loaded.
    /// </summary>
    private bool isLoaded;
    private bool isRequesting;
    /// <summary>
    /// Remembers that Show asked for the banner, so a reload does not hide it; Close clears it.
    /// </summary>
    private bool isShowing;
    /// <summary>
    /// Count of failed loads in a row, passed to Const.GetRetryTime and reset to zero on a
    /// successful load.
    /// </summary>
    private int retry;
    private string position = Const.DefaultPosition;

    public AdmobBanner(string unitId)
    {
        bannerView = new BannerView(unitId, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleLoaded;
        bannerView.OnAdFailedToLoad += HandleFailedToLoad;
        // The constructor starts the first load, so the banner can be fetched before any Show.
        Request();
    }

    public void Request()
    {
        isRequesting = true;
        Const.LogAds(Control, Const.AdsType.Banner, Const.AdsAction.Request, position);
        bannerView.LoadAd(Const.GetAdRequest());
    }

    public void Close()
    {
        isShowing = false;
        bannerView.Hide();
    }

    public void Show(string position, Action onAdCompleted, Action onSkipOrFailed, double delayOpen, double delayAction)
    {
        this.position = position;
        // The wait uses real time on the main thread, so a paused game still shows the banner
        // after delayOpen seconds.
        Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, TimeSpan.FromSeconds(delayOpen), time =>
        {
            if (isLoaded)
            {
                isShowing = true;
                bannerView.Show();
                // Completion is reported right after the banner is made visible, with delayAction
                // passed on.
                Const.CallCallBack(onAdCompleted, Control, Const.AdsType.Banner, Const.AdsAction.Completed, position, delayAction);
            }
            else
            {
                Const.CallCallBack(onSkipOrFailed, Control, Const.AdsType.Banner, Const.AdsAction.Failed, position, delayAction);
            }
        });
    }

    public bool IsLoaded(bool logIfNotLoaded = false)
    {
        if (!isLoaded && logIfNotLoaded)
        {
            // Logs NoNetwork when offline, otherwise Unavailable.
            Const.LogAds(Control, Const.AdsType.Banner, Networks.IsInternetConnection() ? Const.AdsAction.Unavailable : Const.AdsAction.NoNetwork, position);
        }

        return isLoaded;
    }

    public bool IsRequesting()
    {
        return isRequesting;
    }

    private void HandleLoaded(object sender, EventArgs args)
    {
        isRequesting = false;
        isLoaded = true;
        retry = 0;
        Const.LogAds(Control, Const.AdsType.Banner, Const.AdsAction.Loaded, position);
        // A loaded banner appears by itself; it stays hidden unless Show asked for it.
        if (!isShowing)
        {
            bannerView.Hide();
        }
    }

    private void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isRequesting = false;
        Logs.LogErrorFormat("[ADS] {0}_{1} failed to load: {2}", Control, Const.AdsType.Banner.FastToString(), args.Message);
        // Retries after a delay from Const.GetRetryTime; retry++ passes the current count and then
        // raises it, so the first failure passes 0 and the next passes 1.
        Scheduler.MainThreadIgnoreTimeScale.Schedule(TimeSpan.FromSeconds(Const.GetRetryTime(retry++)), Request);
    }
}
