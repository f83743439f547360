/*
 * Shows the Unity Ads rewarded video placement after a delay and reports how it ended to the
 * caller, to analytics through Const.LogAds and to the event dispatcher. Show records position,
 * callbacks and delayAction in instance fields and schedules the attempt. The ShowOptions made in
 * the constructor route the Unity Ads result to HandleShowResult, which reads those fields. Only
 * one pending show per instance is tracked, since each Show overwrites them.
 */
using System;
using Sydelio.Common;
using UniRx;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Sydelio.Common
{
    internal class UnityVideoReward : IAds
    {
        /// <summary>
        /// Maps the show result: Finished pays out through onAdCompleted, Skipped goes to onSkip,
        /// and both dispatch OnRewardVideoClose. Failed calls onFailed and dispatches
        /// OnRewardVideoFailed.
        /// </summary>
        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Completed, position);
                    Const.CallCallBack(onAdCompleted, "unityads", Const.AdsType.Reward,
                        Const.AdsAction.Completed,
                        position,
                        delayAction);
                    EventDispatcher.Dispatch<AdsEvent.OnRewardVideoClose>();
                    break;
                case ShowResult.Skipped:
                    Const.LogAds("unityads", Const.AdsType.Reward, Const.AdsAction.Skip, position);
                    Const.CallCallBack(onSkip, "unityads", Const.AdsType.Reward, Const.AdsAction.Skip,
                        position,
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

        public void Show(string position, Action onAdCompleted, Action onSkipOrFailed, double delayOpen,
            double delayAction)
        {
            this.position = position;
            this.onAdCompleted = onAdCompleted;
            this.delayAction = delayAction;
            // onSkipOrFailed fills both slots, so skip and failure reach the same delegate.
            onSkip = onSkipOrFailed;
            onFailed = onSkipOrFailed;
            // The delay runs on UniRx's main-thread scheduler that ignores Time.timeScale, so a
            // delayOpen of 0.5 opens the ad half a real second later even at timeScale 0.
            Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, TimeSpan.FromSeconds(delayOpen),
                time =>
                {
                    try
                    {
                        if (Advertisement.IsReady(Key))
                        {
                            Advertisement.Show(Key, options);
                            // Dispatched right after Show is called, before any result arrives.
                            EventDispatcher.Dispatch<AdsEvent.OnRewardVideoOpen>();
                        }
                        else
                        {
                            // A placement that is not ready counts as a skip and is reported
                            // without logging.
                            Const.CallCallBack(onSkip, "unityads", Const.AdsType.Reward, Const.AdsAction.Skip,
                                this.position, delayAction);
                        }
                    }
                    catch (Exception e)
                    {
                        // Exceptions from the show call also count as a skip: logged, passed to
                        // onSkip, then written to the error log.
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

        /// <summary>
        /// Any placement that is not ready counts as still requesting; this never logs.
        /// </summary>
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

        public UnityVideoReward(string id)
        {
            // Every construction calls Advertisement.Initialize with id; options is made once and
            // routes every result of this instance to HandleShowResult.
            options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Initialize(id);
        }

        private const string Key = "rewardedVideo";
    }
}
