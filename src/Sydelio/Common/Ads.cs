/*
 * Picks the ad configuration once at startup and then routes every static show, hide and query
 * call to the AdsCore built from it. OnAwake reads the remove-ads flag and loads the
 * SydelioAdsConfig asset. If the device is offline or the API was already fetched today, it reuses
 * the stored config; otherwise it fetches the API link after a one-second delay, falling back to
 * PlayerPrefs and then to the encrypted resource file. Initialized is set on every exit, including
 * inside the request callbacks, so work queued through CallWhenInitialized is released even when
 * setup fails. When ads are unavailable, removed or switched off, the static show methods invoke
 * the caller's callback through Const instead, so game flow continues without an ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace  Sydelio.Common
{
    public class Ads : Service<Ads>
    {
        /// <summary>
        /// Holds the short-date string of the last successful API fetch; when it equals today's
        /// string, OnAwake skips the network.
        /// </summary>
        private const string ApiFetchDayKey = "AdsApiFetchDay";

        /// <summary>
        /// Holds the JSON of the last fetched Config.ApiInfo, which LoadLocalConfig reads back.
        /// </summary>
        private const string AdsConfigKey = "SydelioAds";

        public const string IosConfigFileName = "SydelioAdsIosConfig";

        public const string AndroidConfigFileName = "SydelioAdsAndroidConfig";

        /// <summary>
        /// Stays null until a config is loaded; IsAvailable requires it, so every static entry
        /// point treats null as "no ads".
        /// </summary>
        AdsCore adsCore;

        private const float DefaultDelayOpentime = 0f;

        private const float DefaultCallBackTime = 0.05f;

        /// <summary>
        /// The ApiInfo last passed to AddAdsCore, kept in step with the config adsCore was built
        /// from.
        /// </summary>
        public Config.ApiInfo config
        {
            get;
            private set;
        }

        /// <summary>
        /// Becomes true once startup has finished, whether or not an AdsCore was created;
        /// WaitForInitialized polls it every frame.
        /// </summary>
        private bool Initialized;


        private const float DefaultDelayBannerOpentime = 2f;
        /// <summary>
        /// Flag to determine ads can be shown. if true, ads will not be shown.
        /// </summary>
        private bool isRemoveAds;

        /// <summary>
        /// Seconds to wait before the API request is sent.
        /// </summary>
        private const int DelayBeforeCallApiLinkTime = 1;

        private SydelioAdsConfig adsConfig;
        private IAds admobBanner;
        private IAds admobInterstitial;
        private IAds admobVideoReward;
        private IAds unityVideoReward;

        private Ads()
        {

        }


        public override void OnAwake()
        {
            // Runs first so the log line below can report the remove-ads state.
            CheckIsRemoveAds();
            Debug.LogFormat("[BUILD-ENVIRONMENT={0}] [LOG={1}] REMOVE-ADS=[{2}] ",
                Build.IsDebug ? "DEBUG" : "RELEASE",
                Logs.IsEnable() ? "ENABLE" : "NONE",
                isRemoveAds.ToString().ToUpper());

            // Without this asset, setup ends with no AdsCore, and every later show call takes its
            // fallback callback path.
            adsConfig = Resources.Load<SydelioAdsConfig>("SydelioAdsConfig");
            if (adsConfig == null)
            {
                Logs.LogError("AdsConfig can not found in resouce please setup Sydelio/Ads");
                Initialized = true;
                return;
            }

            // The short date uses the current culture's format and is compared as a plain string,
            // so a culture change between launches counts as a new day.
            string shortDateString = DateTime.Now.ToShortDateString();

            // Offline, or already fetched today, the stored copy is used. If LoadLocalConfig
            // returns null, control falls through: online it fetches anyway, offline the else
            // branch sets Initialized with no AdsCore.
            if (!Networks.IsInternetConnection() || SercurePlayerPrefs.GetString(ApiFetchDayKey) == shortDateString)
            {
                Config.ApiInfo config = LoadLocalConfig();
                if (config != null)
                {
                    adsCore = AddAdsCore(config);
                    Initialized = true;
                    return;
                }
            }

            if (Networks.IsInternetConnection())
            {
                string apiLink = getApiLink();

                if (string.IsNullOrEmpty(apiLink))
                {
                    Logs.LogError("Ads Api Link can not be null please check!");
                    Initialized = true;
                    return;
                }

                // Runs on the main thread and ignores Time.timeScale, so the fetch still happens
                // while the game is paused.
                Scheduler.MainThreadIgnoreTimeScale.Schedule(TimeSpan.FromSeconds(DelayBeforeCallApiLinkTime), delegate (System.Action<TimeSpan> a)
                {
                    ObservableWWW.Get(apiLink).Select(delegate (string body)
                    {
                        // A response is accepted only if it parses and has a non-empty info.name;
                        // anything else is passed on as null. JSON that JsonUtility can't parse
                        // throws, which reaches the error handler.
                        Config.ApiInfo apiInfo = JsonUtility.FromJson<Config.ApiInfo>(body);
                        if (apiInfo != null && apiInfo.info != null && !string.IsNullOrEmpty(apiInfo.info.name))
                        {
                            return apiInfo;
                        }

                        return null;
                    }

                    ).Subscribe(delegate (Config.ApiInfo apiInfo)
                    {
                        if (apiInfo != null)
                        {
                            // A valid response is saved together with today's date, so later
                            // launches on the same day skip the request.
                            SaveToLocalConfig(apiInfo, shortDateString);
                        }
                        else
                        {
                            // An empty or invalid response falls back to the stored copy, and then
                            // to the resource file.
                            apiInfo = LoadLocalConfig();
                        }

                        if (apiInfo != null)
                        {
                            adsCore = AddAdsCore(apiInfo);
                        }
                        else
                        {
                            Logs.LogError("Can not find api info please check!");
                        }

                        Initialized = true;
                    }

                    , delegate (Exception exception)
                    {
                        // Request and parse failures both end here; the stored config is used if
                        // one exists.
                        Logs.LogErrorFormat("onError Fetch apiLink {0} {1}", apiLink, exception.Message);
                        Config.ApiInfo apiInfo = LoadLocalConfig();
                        if (apiInfo != null)
                        {
                            adsCore = AddAdsCore(apiInfo);
                        }

                        Initialized = true;
                    }

                    , delegate ()
                    {
                        // Sets the flag again on completion, which also covers a stream that
                        // completes without a value.
                        Initialized = true;
                    }
                    );
                });
            }
            else
            {
                Initialized = true;
            }
        }

        private AdsCore AddAdsCore(Config.ApiInfo config)
        {
            // Set before construction, so the public config always describes the active core.
            this.config = config;
            return new AdsCore(adsConfig, config);
        }

        private string getApiLink()
        {
            // The only source of the API link; an empty value ends setup early in OnAwake.
            return adsConfig.androidApiLink;
        }

        private string GetConfigFileName()
        {
            // The resource file LoadLocalConfig uses as its last fallback.
            return AndroidConfigFileName;
        }

        public static void SaveToLocalConfig(Config.ApiInfo config, string shortDateString)
        {
            // Both keys are written in one try block. A failure is logged and not rethrown, so a
            // failed save never stops initialization.
            try
            {
                SercurePlayerPrefs.SetString(AdsConfigKey, JsonUtility.ToJson(config));

                SercurePlayerPrefs.SetString(ApiFetchDayKey, shortDateString);
            }
            catch (System.Exception exception)
            {
                Logs.LogErrorFormat("Error when save ads config to local {0}", exception.Message);
            }
        }

        public static Config.ApiInfo LoadIosConfigFromResouceFolder()
        {
            return LoadConfigFromResouceFolder(IosConfigFileName);
        }

        public static Config.ApiInfo LoadAndroidConfigFromResouceFolder()
        {
            return LoadConfigFromResouceFolder(AndroidConfigFileName);
        }

        /// <summary>
        /// The asset text is decrypted and then parsed. A FormatException is logged as a key
        /// mismatch. Any other exception is logged too, including the one thrown when
        /// Resources.Load finds no asset and .text is read on null. Both cases return null.
        /// </summary>
        public static Config.ApiInfo LoadConfigFromResouceFolder(string fileName)
        {
            try
            {
                TextAsset textAsset = Resources.Load<TextAsset>(fileName);
                string configStr = ApplicationEncryption.DecryptString(textAsset.text);
                Config.ApiInfo config = JsonUtility.FromJson<Config.ApiInfo>(configStr);

                return config;
            }
            catch (System.FormatException)
            {
                Logs.LogError("Invalid encrypt key, Please download again ads config");
                return null;
            }
            catch (System.Exception exception)
            {
                Logs.LogErrorFormat("Can not load resource file {0} - {1}", fileName, exception.Message);
                return null;
            }
        }

        /// <summary>
        /// Tries the PlayerPrefs JSON first. An empty stored string or any exception falls through
        /// to the resource file. A parsed object is returned without the info.name check that
        /// OnAwake applies to fresh responses.
        /// </summary>
        private Config.ApiInfo LoadLocalConfig()
        {
            try
            {
                string configStr = SercurePlayerPrefs.GetString(AdsConfigKey);

                if (!string.IsNullOrEmpty(configStr))
                {
                    Config.ApiInfo config = JsonUtility.FromJson<Config.ApiInfo>(configStr);
                    return config;
                }
            }
            catch (System.Exception exception)
            {
                Logs.LogErrorFormat("Can not load config from PlayerPrefs:  {0}", exception.Message);
            }

            return LoadConfigFromResouceFolder(GetConfigFileName());
        }

        static bool IsAvailable()
        {
            // All three must be non-null; the Use* helpers below rely on this check having passed,
            // since they dereference Instance.adsConfig directly.
            return Instance != null && Instance.adsCore != null && Instance.adsConfig != null;
        }

        static bool UseRewardVideo()
        {
            return Instance.adsConfig.useRewardVideo;
        }

        static bool UseBanner()
        {
            return Instance.adsConfig.useBanner;
        }

        static bool UseInterstitial()
        {
            return Instance.adsConfig.useInterstitial;
        }

        public void CallWhenInitialized(System.Action action)
        {
            // Hands the wait to a UniRx micro-coroutine on the main thread, so the action runs
            // there once startup is done.
            MainThreadDispatcher.StartUpdateMicroCoroutine(WaitForInitialized(action));
        }

        public IEnumerator WaitForInitialized(System.Action action)
        {
            // Yields one frame per loop; if Initialized never turns true, the action is never
            // called.
            while (!Initialized)
            {
                yield return null;
            }

            action();
        }

        private void WaitForShowBanner(string position, System.Action onAdCompleted, System.Action onSkipOrFailed, double delayOpenTime, double delayCallBack)
        {
            // Shows at once when ready, otherwise defers. If setup then ends without an AdsCore,
            // the deferred branch shows nothing and calls neither callback.
            if (IsAvailable() && Instance.Initialized)
            {
                Instance.adsCore.ShowBannerAdsWithDelay(position, delayOpenTime, delayCallBack, onAdCompleted, onSkipOrFailed);
            }
            else
            {
                CallWhenInitialized(delegate ()
                {
                    if (IsAvailable())
                    {
                        Instance.adsCore.ShowBannerAdsWithDelay(position, delayOpenTime, delayCallBack, onAdCompleted, onSkipOrFailed);
                    }
                }
                );
            }
        }

        public static void ShowBanner(string position, double delayOpenTime = DefaultDelayBannerOpentime, double delayCallBack = 0d, System.Action onAdCompleted = null, System.Action onSkipOrFailed = null)
        {
            // Removed ads, or banners switched off in the asset, count as completion. Both checks
            // need IsAvailable, so before setup finishes the request goes to WaitForShowBanner
            // instead.
            if (IsRemoveAds || (IsAvailable() && !UseBanner()))
            {
                Const.CallAdsFullCompleteCallBack(onAdCompleted, position, delayCallBack);
                return;
            }

            if (Instance != null)
            {
                Instance.WaitForShowBanner(position, onAdCompleted, onSkipOrFailed, delayOpenTime, delayCallBack);
            }
        }

        public static void HideBanner()
        {
            // Does nothing until an AdsCore exists with banners enabled.
            if (IsAvailable() && UseBanner())
            {
                Instance.adsCore.HideBannerAds();
            }
        }

        public static void ShowInterstitial(string position, System.Action onAdCompleted = null, float delayOpenTime = DefaultDelayOpentime, double delayCallAction = DefaultCallBackTime)
        {
            // UseInterstitial isn't checked here; with interstitials off, AdsCore holds no
            // interstitial and reports a Failed action through the callback.
            if (!IsAvailable() || IsRemoveAds)
            {
                Const.CallAdsFullCompleteCallBack(onAdCompleted, position, delayCallAction);
                return;
            }
            Instance.adsCore.ShowInterstitialWithDelay(onAdCompleted, position, delayOpenTime, delayCallAction);
        }

        public static void ShowRewardVideo(string position, System.Action onAdCompleted = null, System.Action onSkipOrFailed = null, float delayOpenTime = DefaultDelayOpentime, double delayCallAction = DefaultCallBackTime)
        {
            
            // The fallback below invokes onSkipOrFailed rather than onAdCompleted. The remove-ads
            // flag isn't consulted, so reward videos are still offered when ads are removed.
            if (IsAvailable() && UseRewardVideo())
            {
                Instance.adsCore.ShowRewardVideoWithDelay(position, onAdCompleted, onSkipOrFailed, delayOpenTime, delayCallAction);
                return;
            }

            Const.CallAdsFullCompleteCallBack(onSkipOrFailed, position, delayCallAction);
        }

        public static bool HasRewardVideo()
        {
            // Unlike HasInterstitial, this also requires Build.IsAdsEnable.
            bool stat = Build.IsAdsEnable && IsAvailable() && UseRewardVideo() && Instance.adsCore.HasRewardVideo();
            
            return stat;
        }

        public static bool HasInterstitial()
        {
            return IsAvailable() && UseInterstitial() && Instance.adsCore.HasInterstitial();
        }

        public static void ShowInterstitialWithFrequency(AdsEvent.Frequency frequency, string position, System.Action onAdCompleted = null, double delayOpenTime = 0d, double delayCallBack = DefaultCallBackTime)
        {
            if (!IsAvailable() || IsRemoveAds || !UseInterstitial())
            {
                Const.CallAdsFullCompleteCallBack(onAdCompleted, position, delayCallBack);
                return;
            }

            // AdsCore maps X1 to X5 onto percentages from apiConfig.ads.show and then takes the
            // percent path below.
            Instance.adsCore.ShowInterstitialWithFrequency(onAdCompleted, frequency, position, delayOpenTime, delayCallBack);
        }

        public static void ShowInterstitialWithPercent(int percent, string position, System.Action onAdCompleted = null, double delayOpenTime = 0, double delayCallBack = DefaultCallBackTime)
        {
            if (!IsAvailable() || IsRemoveAds || !UseInterstitial())
            {
                Const.CallAdsFullCompleteCallBack(onAdCompleted, position, delayCallBack);
                return;
            }

            // AdsCore shows the ad when Random.Range(0, 100) < percent. For example, 30 shows on
            // draws 0 to 29, a 30% chance; 0 never shows and 100 or more always shows.
            Instance.adsCore.ShowInterstitialWithPercent(percent, position, onAdCompleted, delayOpenTime, delayCallBack);
        }

        public static void ShowInterstitialWithPercent(int percent, double delay = 0)
        {
            // Passes an empty position and no callback, with the default callback delay.
            ShowInterstitialWithPercent(percent, string.Empty, null, delay);
        }

        private void CheckIsRemoveAds()
        {
            // If only the plain PlayerPrefs int is set to 1, it is moved into the secure store and
            // the plain key is deleted. When the secure flag is already true, the plain key is
            // left as it is.
            isRemoveAds = SercurePlayerPrefs.GetBool("IsRemoveAds");
            if (!isRemoveAds && PlayerPrefs.GetInt("IsRemoveAds", 0) == 1)
            {
                PlayerPrefs.DeleteKey("IsRemoveAds");
                RemoveAds();
            }
        }

        public static bool IsRemoveAds
        {
            get
            {
                // Returns false until an AdsCore exists, even when the stored flag is true.
                return IsAvailable() && Instance.isRemoveAds;
            }
        }

        private bool RemoveAds()
        {
            // Persists the flag before updating the field; always returns true.
            SercurePlayerPrefs.SetBool("IsRemoveAds", true);
            isRemoveAds = true;
            return true;
        }

        public static bool SetRemoveAds()
        {
            // Refuses before an AdsCore exists: logs, stores nothing and returns false.
            if (IsAvailable())
            {
                return Instance.RemoveAds();
            }
            else
            {
                Logs.LogError("Can not remove ads before Instance Available");
            }
            return false;
        }

        public static void RegisterOnInterstitialChanged(System.Action<AdsEvent.OnInterstitialChanged> action)
        {
            // After subscribing, the listener is called once with the current availability, so it
            // gets the initial state without waiting for an event.
            EventDispatcher.AddListener(action, false);
            action(new AdsEvent.OnInterstitialChanged() { available = HasInterstitial() });
        }

        public static void UnRegisterOnInterstitialChanged(System.Action<AdsEvent.OnInterstitialChanged> action)
        {
            // Only removes the listener if the same delegate instance that was registered is
            // passed.
            EventDispatcher.RemoveListener(action, false);
        }

        public static void RegisterOnInterstitialClose(System.Action action)
        {
            // Open and close listeners take no arguments; they are registered through the event's
            // type parameter.
            EventDispatcher.AddListener<AdsEvent.OnInterstitialClose>(action, false);
        }

        public static void UnRegisterOnInterstitialClose(System.Action action)
        {
            EventDispatcher.RemoveListener<AdsEvent.OnInterstitialClose>(action, false);
        }

        public static void RegisterOnInterstitialOpen(System.Action action)
        {
            EventDispatcher.AddListener<AdsEvent.OnInterstitialOpen>(action, false);
        }

        public static void UnRegisterOnInterstitialOpen(System.Action action)
        {
            EventDispatcher.RemoveListener<AdsEvent.OnInterstitialOpen>(action, false);
        }

        public static void RegisterOnRewardVideoChanged(System.Action<AdsEvent.OnRewardVideoChanged> action)
        {
            // Same pattern as interstitials: the listener is called immediately with the result of
            // HasRewardVideo, which includes the Build.IsAdsEnable check.
            EventDispatcher.AddListener(action, false);
            action(new AdsEvent.OnRewardVideoChanged() { available = HasRewardVideo() });
        }

        public static void UnRegisterOnRewardVideoChanged(System.Action<AdsEvent.OnRewardVideoChanged> action)
        {
            EventDispatcher.RemoveListener(action, false);
        }

        public static void RegisterOnRewardVideoClose(System.Action action)
        {
            EventDispatcher.AddListener<AdsEvent.OnRewardVideoClose>(action, false);
        }

        public static void UnRegisterOnRewardVideoClose(System.Action action)
        {
            EventDispatcher.RemoveListener<AdsEvent.OnRewardVideoClose>(action, false);
        }

        public static void RegisterOnRewardVideoOpen(System.Action action)
        {
            EventDispatcher.AddListener<AdsEvent.OnRewardVideoOpen>(action, false);
        }

        public static void UnRegisterOnRewardVideoOpen(System.Action action)
        {
            EventDispatcher.RemoveListener<AdsEvent.OnRewardVideoOpen>(action, false);
        }
    }
}
