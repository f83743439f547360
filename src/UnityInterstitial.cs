/*
 * Opens a Unity Ads video placement after a delay and turns its outcome into callbacks, analytics
 * logs and dispatcher events. Show stores position, delay and callbacks in fields and schedules
 * the attempt. Unity Ads later calls HandleShowResult through the ShowOptions built in the
 * constructor, and HandleShowResult reads those same fields. A second Show before the first result
 * arrives replaces the callbacks that result will reach.
 */
using System;
using Sydelio.Common;
using UniRx;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityInterstitial : IAds
{
    /// <summary>
    /// Reached only through options.resultCallback. Finished goes to onAdCompleted and Skipped to
    /// onSkip, and both are followed by OnRewardVideoClose. Failed calls onFailed and dispatches
    /// OnRewardVideoFailed.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Completed, position);
                Const.CallCallBack(onAdCompleted, "unityads", Const.AdsType.Reward, Const.AdsAction.Completed,
                    position,
                    delayAction);
                EventDispatcher.Dispatch<AdsEvent.OnRewardVideoClose>();
                break;
            case ShowResult.Skipped:
                Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Skip, position);
                Const.CallCallBack(onSkip, "unityads", Const.AdsType.Reward, Const.AdsAction.Skip, position,
                    delayAction);
                EventDispatcher.Dispatch<AdsEvent.OnRewardVideoClose>();
                break;
            case ShowResult.Failed:
                Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Failed, position);
                Const.CallCallBack(onFailed, "unityads", Const.AdsType.Reward, Const.AdsAction.Failed,
                    position, delayAction);

                EventDispatcher.Dispatch<AdsEvent.OnRewardVideoFailed>();
                break;
        }
    }

    public void Request()
    {
    }

    public void Close()
    {
    }

    public void Show(string position, Action onAdCompleted, Action onSkipOrFailed, double delayOpen, double delayAction)
    {
        this.position = position;
        this.onAdCompleted = onAdCompleted;
        this.delayAction = delayAction;
        // Skip and failure share one delegate, so the caller cannot tell them apart.
        onSkip = onSkipOrFailed;
        onFailed = onSkipOrFailed;
        // UniRx runs this on the main thread after delayOpen seconds regardless of Time.timeScale,
        // so it still fires while the game is paused at timeScale 0.
        Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, TimeSpan.FromSeconds(delayOpen),
            time =>
            {
                try
                {
                    // A placement that is not ready is reported as a skip, with no log entry.
                    if (Advertisement.IsReady(Key))
                    {
                        Advertisement.Show(Key, options);
                        EventDispatcher.Dispatch<AdsEvent.OnRewardVideoOpen>();
                    }
                    else
                    {
                        Const.CallCallBack(onSkip, "unityads", Const.AdsType.Reward, Const.AdsAction.Skip,
                            this.position, delayAction);
                    }
                }
                catch (Exception e)
                {
                    // Any exception while showing is also treated as a skip, then written to the
                    // error log with its message.
                    Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Skip, this.position);
                    Const.CallCallBack(onSkip, "unityads", Const.AdsType.Reward, Const.AdsAction.Skip,
                        this.position, delayAction);
                    Logs.LogErrorFormat("[ADS] Error when show {0}_{1} : {2}", "unityads",
                        Const.FastToString(Const.AdsType.Reward), e.Message);
                }
            });
    }

    public bool IsLoaded(bool logIfNotLoaded = false)
    {
        var result = Advertisement.IsReady(Key);
        if (result)
        {
            return true;
        }

        // Logs only for a placement that is not ready, and only when asked: Unavailable if online,
        // NoNetwork if offline.
        if (logIfNotLoaded)
        {
            if (Networks.IsInternetConnection())
            {
                Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Unavailable, position);
            }
            else
            {
                Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.NoNetwork, position);
            }
        }

        return result;
    }

    public bool IsRequesting()
    {
        return !IsLoaded();
    }

    private Action onFailed;
    private Action onSkip;
    private Action onAdCompleted;
    private readonly ShowOptions options;
    private string position;
    private double delayAction;

    public UnityInterstitial(string id)
    {
        // Built once, so every show of this instance reports to HandleShowResult; Unity Ads is
        // initialized with id only if it is not already initialized.
        options = new ShowOptions {resultCallback = HandleShowResult};
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(id);
        }
    }

    private const string Key = "video";
}
