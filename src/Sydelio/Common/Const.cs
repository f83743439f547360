/*
 * Shared helpers for the ad wrappers. They provide a table of retry delays, deferred callbacks on
 * the main thread, and fixed lowercase names for the ad enums used in logs. They also route each
 * ad event to one of two logging calls by its action. GetAdRequest builds the AdRequest and adds
 * test devices in debug builds.
 */
using System;
using GoogleMobileAds.Api;
using UniRx;

namespace Sydelio.Common {
    internal static class Const {
        #region FIELDS

        public const string DefaultPosition = "Init";
        public static double[] retryTimes = new double[] { 2, 5, 10, 20, 60, 60, 120, 120, 240, 240, 400, 400, 600 };
        public const string AdmobAdsControl = "admob";
        public const string UnityAdsControl = "unityads";
        public const string StartappAdsControl = "startapp";
        public const string IsRemoveAdsString = "IsRemoveAds";

        #endregion

        /// <summary>
        /// Indexes the table by retry count. Counts past the end or below zero use the last entry:
        /// retry 3 waits 20 seconds, and retry 13 or -1 waits 600.
        /// </summary>
        public static double GetRetryTime(int retry) {
            return retry >= retryTimes.Length || retry < 0 ? retryTimes[retryTimes.Length - 1] : retryTimes[retry];
        }

        /// <summary>
        /// Runs the action after delayAction seconds on Unity's main thread in real time, so a
        /// paused timeScale does not hold it back. A null action schedules nothing.
        /// </summary>
        public static void CallCallBack(Action action, string control, AdsType adsType, AdsAction adsAction, string position, double delayAction) {
            if(action != null)
                Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, TimeSpan.FromSeconds(delayAction), time => {
                    action();
                });
        }

        public static void CallAdsFullCompleteCallBack(Action action, string position, double delayAction) {
            CallCallBack(action, null, AdsType.Interstitial, AdsAction.Completed, position, delayAction);
        }

        /// <summary>
        /// The switch returns fixed lowercase names for the known values, and anything else falls
        /// back to lowercasing ToString.
        /// </summary>
        public static string FastToString(this AdsType type) {
            switch (type) {
                case AdsType.Banner:
                    return "banner";
                case AdsType.Interstitial:
                    return "interstitial";
                case AdsType.Reward:
                    return "reward";
            }
            return type.ToString().ToLower();
        }

        public static string FastToString(this AdsAction type) {
            switch (type) {
                case AdsAction.Skip:
                    return "skip";
                case AdsAction.Loaded:
                    return "loaded";
                case AdsAction.Failed:
                    return "failed";
                case AdsAction.Unavailable:
                    return "unavailable";
                case AdsAction.NoNetwork:
                    return "nonetwork";
                case AdsAction.Click:
                    return "click";
                case AdsAction.Limit:
                    return "limit";
                case AdsAction.Completed:
                    return "completed";
                case AdsAction.Request:
                    return "request";
            }
            return type.ToString().ToLower();
        }

        /// <summary>
        /// Completed actions go to Events.LogAds and every other action to Events.LogAdsStats, both
        /// with lowercase type and action names.
        /// </summary>
        public static void LogAds(string control, AdsType type, AdsAction action, string position) {
            if (action == AdsAction.Completed) {
                Events.LogAds(control, type.FastToString(), action.FastToString(), position);
            } else {
                Events.LogAdsStats(control, type.FastToString(), action.FastToString(), position);
            }
        }

        private static string GetLogMessage(string prefix, string control, AdsType type, AdsAction action, string position = null) {
            return FastStrings.Join(prefix, control, type.FastToString(), action.FastToString(), position);
        }

        public enum AdsType {
            Banner, Interstitial, Reward
        }

        public enum AdsAction {
            Skip, Loaded, Failed, Limit, Request, Click, Completed, NoNetwork, Unavailable
        }

        public static AdRequest GetAdRequest()
        {
            AdRequest.Builder builder = new AdRequest.Builder();
            // Debug builds register the simulator and a listed device, so requests from them are
            // served test ads.
            if (Build.IsDebug)
            {
                builder.AddTestDevice("SIMULATOR");
                builder.AddTestDevice("D3C1E4363B63FC4B");
            }
            return builder.Build();
        }
    }
}
