/*
 * Shows AdMob rewarded videos through the shared RewardBasedVideoAd. A close that followed the reward
 * event pays through onAdCompleted; any other close, or a show without a loaded video, goes to onSkipOrFailed.
 */
using System;
using GoogleMobileAds.Api;
using Sydelio.Common;
using UniRx;

public class AdmobVideoReward : IAds
{
    private const string Control = Const.AdmobAdsControl;

    private readonly string unitId;
    /// <summary>
    /// RewardBasedVideoAd.Instance is shared, so the handlers below attach to that single object;
    /// each new AdmobVideoReward adds another set.
    /// </summary>
    private readonly RewardBasedVideoAd rewardBasedVideo;
    private bool isRequesting;
    private int retry;
    /// <summary>
    /// Set by HandleRewarded and read by HandleClosed to choose between the two callbacks.
    /// </summary>
    private bool isRewarded;
    private string position = Const.DefaultPosition;
    private Action onAdCompleted;
    private Action onSkipOrFailed;
    private double delayAction;

    public AdmobVideoReward(string unitId)
    {
        this.unitId = unitId;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleOpening;
        rewardBasedVideo.OnAdRewarded += HandleRewarded;
        rewardBasedVideo.OnAdClosed += HandleClosed;
        Request();
    }

    public void Request()
    {
        isRequesting = true;
        Const.LogAds(Control, Const.AdsType.Reward, Const.AdsAction.Request, position);
        rewardBasedVideo.LoadAd(Const.GetAdRequest(), unitId);
    }

    public void Close()
    {
    }

    public void Show(string position, Action onAdCompleted, Action onSkipOrFailed, double delayOpen, double delayAction)
    {
        this.position = position;
        // Callbacks are stored before the delay, so a second Show inside delayOpen replaces those
        // of the first.
        this.onAdCompleted = onAdCompleted;
        this.onSkipOrFailed = onSkipOrFailed;
        this.delayAction = delayAction;
        // The delay runs in real time on the main thread, so a paused game still opens the video.
        Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, TimeSpan.FromSeconds(delayOpen), time =>
        {
            if (rewardBasedVideo.IsLoaded())
            {
                // Cleared before showing, so a reward left from an earlier video cannot count for
                // this one.
                isRewarded = false;
                rewardBasedVideo.Show();
            }
            else
            {
                // Uses the fields, not the parameters, so a later Show during the delay decides
                // which callback runs.
                Const.CallCallBack(this.onSkipOrFailed, Control, Const.AdsType.Reward, Const.AdsAction.Failed, this.position, this.delayAction);
                // Both callbacks are dropped so a stray close event cannot run them.
                this.onAdCompleted = null;
                this.onSkipOrFailed = null;
            }
        });
    }

    public bool IsLoaded(bool logIfNotLoaded = false)
    {
        bool result = rewardBasedVideo.IsLoaded();
        if (!result && logIfNotLoaded)
        {
            Const.LogAds(Control, Const.AdsType.Reward, Networks.IsInternetConnection() ? Const.AdsAction.Unavailable : Const.AdsAction.NoNetwork, position);
        }

        return result;
    }

    public bool IsRequesting()
    {
        return isRequesting;
    }

    /// <summary>
    /// A successful load resets the retry count, so the next failure waits the first retry time
    /// again.
    /// </summary>
    private void HandleLoaded(object sender, EventArgs args)
    {
        isRequesting = false;
        retry = 0;
        Const.LogAds(Control, Const.AdsType.Reward, Const.AdsAction.Loaded, position);
        EventDispatcher.Dispatch<AdsEvent.OnRewardVideoLoaded>();
    }

    private void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isRequesting = false;
        Logs.LogErrorFormat("[ADS] {0}_{1} failed to load: {2}", Control, Const.AdsType.Reward.FastToString(), args.Message);
        EventDispatcher.Dispatch<AdsEvent.OnRewardVideoFailed>();
        // Real-time retry after Const.GetRetryTime(retry) seconds; retry counts failures since the
        // last load, 0 on the first.
        Scheduler.MainThreadIgnoreTimeScale.Schedule(TimeSpan.FromSeconds(Const.GetRetryTime(retry++)), Request);
    }

    private void HandleOpening(object sender, EventArgs args)
    {
        EventDispatcher.Dispatch<AdsEvent.OnRewardVideoOpen>();
    }

    private void HandleRewarded(object sender, Reward args)
    {
        // Only marks the reward; the payout happens in HandleClosed.
        isRewarded = true;
    }

    private void HandleClosed(object sender, EventArgs args)
    {
        // Both outcomes are logged and then passed to Const.CallCallBack with the delayAction that
        // Show stored.
        if (isRewarded)
        {
            Const.LogAds(Control, Const.AdsType.Reward, Const.AdsAction.Completed, position);
            Const.CallCallBack(onAdCompleted, Control, Const.AdsType.Reward, Const.AdsAction.Completed, position, delayAction);
        }
        else
        {
            Const.LogAds(Control, Const.AdsType.Reward, Const.AdsAction.Skip, position);
            Const.CallCallBack(onSkipOrFailed, Control, Const.AdsType.Reward, Const.AdsAction.Skip, position, delayAction);
        }

        // Resetting the flag and clearing the callbacks keep one video's outcome from reaching the
        // next Show.
        isRewarded = false;
        onAdCompleted = null;
        onSkipOrFailed = null;
        EventDispatcher.Dispatch<AdsEvent.OnRewardVideoClose>();
        // Requests the next video right away after each close, paid or skipped.
        Request();
    }
}
