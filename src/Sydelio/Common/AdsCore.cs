using System;
using UnityEngine;
using UniRx;

namespace  Sydelio.Common
{
    class AdsCore
    {
        private const string MaxIntervalRewardVideoTimeKey = "max_interval_reward_video_time";
        private long maxIntervalRewardVideoTime = 0;

        private const string MaxIntervalInterstitialTimeKey = "max_interval_interstitial_time";
        private long maxIntervalInterstitialTime = 0;

        private string lastScreenOpen;

        private SydelioAdsConfig adsConfig;
        private Config.ApiInfo apiConfig;

        private DateTime lastInterstitialClose;
        private DateTime lastRewardVideoClose;

        private bool isDelayRewardVideoChanged = false;
        private bool isDelayInterstitialChanged = false;

        /// <summary>
        /// Ads Admob 
        /// </summary>
        private IAds admobBanner;
        private IAds admobInterstitial;
        private IAds admobVideoReward;

        /// <summary>
        /// Backup Ads Unity
        /// </summary>
        private IAds unityVideoReward;

        public AdsCore(SydelioAdsConfig adsConfig, Config.ApiInfo apiConfig)
        {
            this.adsConfig = adsConfig;
            this.apiConfig = apiConfig;

            EventDispatcher.AddListener<AdsEvent.OnInterstitialOpen>(OnInterstitialOpen);
            EventDispatcher.AddListener<AdsEvent.OnRewardVideoOpen>(OnRewardVideoOpen);

            EventDispatcher.AddListener<AdsEvent.OnInterstitialClose>(OnInterstitialClose);
            EventDispatcher.AddListener<AdsEvent.OnRewardVideoClose>(OnRewardVideoClose);
            
            RemoteConfig.AddDefault(MaxIntervalRewardVideoTimeKey, maxIntervalRewardVideoTime);
            RemoteConfig.AddDefault(MaxIntervalInterstitialTimeKey, maxIntervalInterstitialTime);
            RemoteConfig.SetDefault();


            RemoteConfig.GetLongAsync(MaxIntervalRewardVideoTimeKey, (long value) =>
            {
                maxIntervalRewardVideoTime = value;
            });

            RemoteConfig.GetLongAsync(MaxIntervalInterstitialTimeKey, (long value) =>
            {
                maxIntervalInterstitialTime = value;
            });

            if (this.apiConfig == null)
            {
                Logs.LogError("Infor must be not null");
                return;
            }
            if (this.adsConfig.useBanner)
            {
                AddBanner();
            }

            if (this.adsConfig.useInterstitial)
            {
                AddFullScreen();
            }

            if (this.adsConfig.useRewardVideo)
            {
                AddRewardAds();
            }

            EventDispatcher.AddListener<AdsEvent.OnInterstitialLoaded>(OnInterstitialChanged);
            EventDispatcher.AddListener<AdsEvent.OnInterstitialFailed>(OnInterstitialChanged);
            EventDispatcher.AddListener<AdsEvent.OnInterstitialClose>(OnInterstitialChanged);

            EventDispatcher.AddListener<AdsEvent.OnRewardVideoFailed>(OnRewardVideoChanged);
            EventDispatcher.AddListener<AdsEvent.OnRewardVideoLoaded>(OnRewardVideoChanged);
            EventDispatcher.AddListener<AdsEvent.OnRewardVideoClose>(OnRewardVideoChanged);
        }

        private void OnRewardVideoOpen()
        {
            lastScreenOpen = MonoService<FirebaseService>.Instance.lastOpenScreenName;
            Events.LogOpenScreen("AdsRewardVideo");
        }

        private void OnInterstitialOpen()
        {
            lastScreenOpen = MonoService<FirebaseService>.Instance.lastOpenScreenName;
            Events.LogOpenScreen("AdsInterstitial");
        }

        private void OnRewardVideoClose()
        {
            lastRewardVideoClose = DateTime.Now;
            Events.LogOpenScreen(lastScreenOpen);
        }

        private void OnInterstitialClose()
        {
            lastInterstitialClose = DateTime.Now;
            Events.LogOpenScreen(lastScreenOpen);
        }

        private void OnRewardVideoChanged()
        {
            EventDispatcher.Dispatch(new AdsEvent.OnRewardVideoChanged() { available = HasRewardVideo() }, false, true);
        }

        private void OnInterstitialChanged()
        {
            EventDispatcher.Dispatch(new AdsEvent.OnInterstitialChanged() { available = HasInterstitial() }, false, true);
        }

        public static bool IsUnityEditor()
        {
#if UNITY_EDITOR
            return true;
#else
            return false;
#endif
        }

        /// <summary>
        /// Allocates Interstitial instance to preloaded ads and prepare for use if possible. 
        /// </summary>
        private void AddFullScreen()
        {
            var unitId = Build.IsRelease ? apiConfig.ads.admob.interstitial : "ca-app-pub-3940256099942544/1033173712";
            if (!string.IsNullOrEmpty(unitId))
            {
                admobInterstitial = IsUnityEditor()? new DevAds("admob", Const.AdsType.Interstitial, true) : new AdmobInterstitial(unitId);
            }
        }

        /// <summary>
        /// Allocates RewardVideo instance to preloaded ads and prepare for use if possible. 
        /// </summary>
        private void AddRewardAds()
        {
            bool useAdmob = apiConfig.ads.control.video == "admob";
            if (useAdmob)
            {
                AddAdmob();
            }
            else if (adsConfig.useUnityAds)
            {
                AddUnityAds();
            }
        }

        private void AddBanner()
        {
            var unitId = Build.IsRelease ? apiConfig.ads.admob.banner : "ca-app-pub-3940256099942544/6300978111";
            if (admobBanner == null && !string.IsNullOrEmpty(unitId))
            {
                admobBanner = new AdmobBanner(unitId);
            }
        }

        /// <summary>
        /// Allocates Admob RewardVideoAd instance to preloaded ads and prepare for use if possible. 
        /// </summary>
        private void AddAdmob()
        {
            var unitId = Build.IsRelease ? apiConfig.ads.admob.video : "ca-app-pub-3940256099942544/5224354917";
            if (admobVideoReward == null &&  !String.IsNullOrEmpty(unitId))
            {
                admobVideoReward = IsUnityEditor() ? new DevAds("admob", Const.AdsType.Reward, true) : new AdmobVideoReward(unitId);
            }
        }

        /// <summary>
        /// Allocates Unity Ads RewardVideo instance to preloaded ads and prepare for use if possible. 
        /// </summary>
        private void AddUnityAds()
        {
            string unitId = this.apiConfig.ads.backup.unityads;
            if (unityVideoReward == null && !String.IsNullOrEmpty(unitId))
            {
                unityVideoReward = IsUnityEditor() ? new DevAds("unityads", Const.AdsType.Reward, true) : new UnityVideoReward(unitId);
            }
        }

        public void ShowInterstitialWithFrequency(System.Action onAdCompleted, AdsEvent.Frequency frequency, string position, double delayOpenTime, double delayCallBack)
        {
            switch (frequency)
            {
                case AdsEvent.Frequency.X1:
                ShowInterstitialWithPercent(apiConfig.ads.show.x1, position, onAdCompleted, delayOpenTime, delayCallBack);
                break;

                case AdsEvent.Frequency.X2:
                ShowInterstitialWithPercent(apiConfig.ads.show.x2, position, onAdCompleted, delayOpenTime, delayCallBack);
                break;

                case AdsEvent.Frequency.X3:
                ShowInterstitialWithPercent(apiConfig.ads.show.x3, position, onAdCompleted, delayOpenTime, delayCallBack);
                break;

                case AdsEvent.Frequency.X4:
                ShowInterstitialWithPercent(apiConfig.ads.show.x4, position, onAdCompleted, delayOpenTime, delayCallBack);
                break;

                case AdsEvent.Frequency.X5:
                ShowInterstitialWithPercent(apiConfig.ads.show.x5, position, onAdCompleted, delayOpenTime, delayCallBack);
                break;

            }
        }

        public bool HasInterstitial()
        {
            bool isLoaded = IsInterstitialLoaded();
            double intervalTime = (DateTime.Now - lastInterstitialClose).TotalSeconds;
            
            if (Build.IsRelease)
            {
                if (isLoaded && maxIntervalInterstitialTime > 0 && intervalTime < maxIntervalInterstitialTime)
                {
                    Debug.LogWarningFormat("[ADS] HasInterstitial limit time {0}s , interval {1}s", maxIntervalInterstitialTime, intervalTime);
                    
                    var delay = (float) (maxIntervalInterstitialTime - intervalTime);
                    Debug.LogFormat("Delay on HasInterstitial {0}s", delay);

                    if (!isDelayInterstitialChanged)
                    {
                        isDelayInterstitialChanged = true;
                        Scheduler.MainThreadIgnoreTimeScale.Schedule(TimeSpan.FromSeconds(delay), DelayOnInterstitialChanged);
                    }

                    return false;
                }
            }
            
            return isLoaded;
        }

        private bool IsInterstitialLoaded()
        {
            CheckFullScreenSetup();
            return admobInterstitial != null && admobInterstitial.IsLoaded(true);
        }

        public void ShowInterstitialWithDelay(System.Action onAdCompleted, string position, double delayOpen, double delayCallAction)
        {
            CheckFullScreenSetup();
            if (admobInterstitial != null)
            {
                double intervalTime = (DateTime.Now - lastInterstitialClose).TotalSeconds;
                if (Build.IsRelease && maxIntervalInterstitialTime > 0 && intervalTime < maxIntervalInterstitialTime)
                {
                    Debug.LogWarningFormat("[ADS] ShowInterstitial limit time {0}s , interval {1}s", maxIntervalInterstitialTime, intervalTime);
                    Const.CallCallBack(onAdCompleted, "admob", Const.AdsType.Interstitial, Const.AdsAction.Limit, position, delayCallAction);
                    return;
                }
                admobInterstitial.Show(position, onAdCompleted, onAdCompleted, delayOpen, delayCallAction);
            }
            else
            {
                Const.CallCallBack(onAdCompleted, "admob", Const.AdsType.Interstitial, Const.AdsAction.Failed, position, delayCallAction);
            }
        }

        public void ShowBannerAdsWithDelay(string position, double delayOpenTime, double delayCallBack, System.Action onAdCompleted, System.Action onSkipOrFailed)
        {
            CheckBannerAdsSetup();
            if (admobBanner != null)
            {
                admobBanner.Show(position, onAdCompleted, onSkipOrFailed, delayOpenTime, delayCallBack);
            }
        }

        public void HideBannerAds()
        {
            CheckBannerAdsSetup();
            if (admobBanner != null)
            {
                admobBanner.Close();
            }
        }

        private void CheckFullScreenSetup()
        {
        }

        private void CheckRewardAdsSetup()
        {
        }

        private void CheckBannerAdsSetup()
        {
        }

        public void ShowInterstitialWithPercent(int percent, string position, System.Action onAdCompleted, double delayOpenTime, double delayCallBack)
        {
            if (UnityEngine.Random.Range(0, 100) < percent)
            {
                ShowInterstitialWithDelay(onAdCompleted, position, delayOpenTime, delayCallBack);
            }
            else
            {
                Const.CallAdsFullCompleteCallBack(onAdCompleted, position, delayCallBack);
            }
        }

        private void DelayOnInterstitialChanged()
        {
            OnInterstitialChanged();
            isDelayInterstitialChanged = false;
        }

        public void DelayOnRewardVideoChanged()
        {
            OnRewardVideoChanged();
            isDelayRewardVideoChanged = false;
        }

        public bool HasRewardVideo()
        {
            bool isLoaded = IsRewardVideoLoaded();
            double intervalTime = (DateTime.Now - lastRewardVideoClose).TotalSeconds;

            if (Build.IsRelease)
            {
                if (isLoaded && maxIntervalRewardVideoTime > 0 && intervalTime < maxIntervalRewardVideoTime)
                {
                    Debug.LogWarningFormat("[ADS] HasRewardVideo limit time {0}s , interval {1}s", maxIntervalRewardVideoTime, intervalTime);
                    
                    var delay = (float) (maxIntervalRewardVideoTime - intervalTime);
                    Debug.LogFormat("Delay on HasRewardVideo {0}s", delay);
                    if (!isDelayRewardVideoChanged)
                    {
                        isDelayRewardVideoChanged = true;
                        Scheduler.MainThreadIgnoreTimeScale.Schedule(TimeSpan.FromSeconds(delay), DelayOnRewardVideoChanged);
                    }

                    return false;
                }
            }
            
            return isLoaded;
        }

        private bool IsRewardVideoLoaded()
        {
            CheckRewardAdsSetup();
            bool useAdmob = "admob".Equals(apiConfig.ads.control.video);
            if (useAdmob)
            {
                if (admobVideoReward != null && admobVideoReward.IsLoaded(false))
                {
                    return true;
                }

                if (adsConfig.useUnityAds)
                {
                    if (unityVideoReward == null)
                    {
                        AddUnityAds();
                        return false;
                    }

                    return unityVideoReward.IsLoaded(false);
                }
            }

            bool useUnity = adsConfig.useUnityAds && "unityads".Equals(apiConfig.ads.control.video);
            if (useUnity)
            {
                if (unityVideoReward != null && unityVideoReward.IsLoaded(false))
                {
                    return true;
                }


                if (admobVideoReward == null)
                {
                    AddAdmob();
                    return false;
                }

                return admobVideoReward.IsLoaded(false);
            }

            return false;
        }

        public void ShowRewardVideoWithDelay(string position, System.Action onAdCompleted, System.Action onSkipOrFailed, double delayOpenTime, double delayCallBack)
        {
            CheckRewardAdsSetup();
            
            double intervalTime;
            TimeSpan span = DateTime.Now - lastRewardVideoClose;
            intervalTime = span.TotalSeconds;
            bool useUnity = "unityads".Equals(apiConfig.ads.control.video);
            if (Build.IsRelease && maxIntervalRewardVideoTime > 0 && intervalTime < maxIntervalRewardVideoTime)
            {
                Debug.LogWarningFormat("[ADS] ShowRewardVideo limit time {0}s , interval {1}s", maxIntervalRewardVideoTime, intervalTime);
                Const.CallCallBack(onSkipOrFailed, !useUnity ? "admob" : "unityads", Const.AdsType.Reward, Const.AdsAction.Limit, position, delayCallBack);
                return;
            }

            if (useUnity && unityVideoReward != null)
            {
                if (!unityVideoReward.IsLoaded(true))
                {
                    if (!unityVideoReward.IsRequesting())
                    {
                        unityVideoReward.Request();
                    }

                    if (admobVideoReward == null)
                    {
                        AddAdmob();
                        Const.CallCallBack(onSkipOrFailed, "unityads", Const.AdsType.Reward, Const.AdsAction.Failed, position, delayCallBack);
                        return;
                    }
                    else if (admobVideoReward.IsLoaded(false))
                    {
                        admobVideoReward.Show(position, onAdCompleted, onSkipOrFailed, delayOpenTime, delayCallBack);
                        return;
                    }
                    else
                    {
                        admobVideoReward.Request();
                    }
                }

                unityVideoReward.Show(position, onAdCompleted, onSkipOrFailed, delayOpenTime, delayCallBack);
            }
            else
            {
                
                if (admobVideoReward == null)
                {
                    Const.CallCallBack(onSkipOrFailed, "admob", Const.AdsType.Reward, Const.AdsAction.Failed, position, delayCallBack);
                    return;
                }

                if (!admobVideoReward.IsLoaded(true))
                {
                    if (!admobVideoReward.IsRequesting())
                    {
                        admobVideoReward.Request();
                    }

                    if (adsConfig.useUnityAds)
                    {
                        if (unityVideoReward == null)
                        {
                            AddUnityAds();
                            Const.CallCallBack(onSkipOrFailed, "unityads", Const.AdsType.Reward, Const.AdsAction.Failed, position, delayCallBack);
                            return;
                        }
                        else if (unityVideoReward.IsLoaded(false))
                        {
                            unityVideoReward.Show(position, onAdCompleted, onSkipOrFailed, delayOpenTime, delayCallBack);
                            return;
                        }
                        else
                        {
                            unityVideoReward.Request();
                        }
                    }
                }

                admobVideoReward.Show(position, onAdCompleted, onSkipOrFailed, delayOpenTime, delayCallBack);
            }
        }
    }
}
