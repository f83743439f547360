/*
 * Simulates an ad network for testing through the IAds members. For interstitial and reward types
 * it shows a demo panel prefab whose buttons stand for finishing or skipping the ad. It runs the
 * matching callback after a delay, logs the outcome through Const.LogAds, and dispatches open,
 * close and loaded events. Show waits delayOpen seconds of real time and opens the panel. When the
 * device is offline it closes at once without any callback. Banner types get no panel and complete
 * straight away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Sydelio.Common
{
    internal class DevAds : IAds
    {
        private const string Adsdemo = "AdsDemo";
        private readonly GameObject _adsDemo;
        /// <summary>
        /// Returned unchanged by IsLoaded, so a test can make an ad look ready or not ready.
        /// </summary>
        private readonly bool defaultLoaded;
        private readonly string control;
        /// <summary>
        /// Set by Show and read by Close and the button handlers when they log.
        /// </summary>
        private string position;
        private readonly Const.AdsType type;

        public DevAds(string control, Const.AdsType type, bool defaultLoaded = true)
        {
            this.defaultLoaded = defaultLoaded;
            // prefix name for demo purpose
            this.control = string.Format("test_{0}", control);
            this.type = type;
            // Banners stop here and leave _adsDemo null, which Show treats as an immediate
            // completion.
            if (type == Const.AdsType.Banner)
                return;
            // Loads the AdsDemo prefab from Resources, hides it until shown, and keeps it across
            // scene loads so one panel serves every later Show.
            _adsDemo = (GameObject)MonoBehaviour.Instantiate(Resources.Load<GameObject>(Adsdemo));
            _adsDemo.name = string.Format("{0}_{1}", this.control, type);
            _adsDemo.SetActive(false);
            MonoBehaviour.DontDestroyOnLoad(_adsDemo);
        }

        public void Request()
        {
            // Dispatches the loaded event for the type with false as its value; banners dispatch
            // nothing.
            if (type == Const.AdsType.Reward)
            {
                EventDispatcher.Dispatch<AdsEvent.OnRewardVideoLoaded>(false);
            }
            else if (type == Const.AdsType.Interstitial)
            {
                EventDispatcher.Dispatch<AdsEvent.OnInterstitialLoaded>(false);
            }
        }

        public void Close()
        {
            // Only records a skip; the panel and any callbacks are left untouched.
            Const.LogAds(control, type, Const.AdsAction.Skip, position);
        }

        private void AdsClose()
        {
            if (_adsDemo != null)
                _adsDemo.SetActive(false);
            if (type == Const.AdsType.Reward)
            {
                EventDispatcher.Dispatch<AdsEvent.OnRewardVideoClose>(false);
            }
            else if (type == Const.AdsType.Interstitial)
            {
                EventDispatcher.Dispatch<AdsEvent.OnInterstitialClose>(false);
            }
            // Every close is followed by Request, which dispatches the loaded event again.
            Request();
        }

        public void AdsOpen()
        {
            if (_adsDemo != null)
                _adsDemo.SetActive(true);
            if (type == Const.AdsType.Reward)
            {
                EventDispatcher.Dispatch<AdsEvent.OnRewardVideoOpen>(false);
            }
            else if (type == Const.AdsType.Interstitial)
            {
                EventDispatcher.Dispatch<AdsEvent.OnInterstitialOpen>(false);
            }
        }

        public void Show(string position, Action onAdCompleted, Action onSkipOrFailed, double delayOpen, double delayAction)
        {
            this.position = position;
            // The delay runs on the main-thread scheduler in real time, so opening is not slowed
            // by Time.timeScale.
            Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, TimeSpan.FromSeconds(delayOpen), time =>
            {
                AdsOpen();
                //If NO INTERNET
                if (!Networks.IsInternetConnection())
                {
                    // When offline, the outcome is logged as NoNetwork and the panel closes
                    // without calling onAdCompleted or onSkipOrFailed.
                    Const.LogAds(control, type, Const.AdsAction.NoNetwork, position);
                    AdsClose();
                    return;
                }
                if (_adsDemo != null)
                {
                    if (type == Const.AdsType.Interstitial || type == Const.AdsType.Reward)
                    {
                        _adsDemo.SetActive(true);
                        var body = _adsDemo.transform.Find("Body").transform;
                        body.Find("Text").GetComponent<Text>().text = string.Format("{0}_{1}", control, type.FastToString());
                        var leftButton = body.Find("确定").GetComponent<Button>();
                        var rightButton = body.Find("Cancel").GetComponent<Button>();
                        // Listeners are cleared first because the panel is reused. Otherwise each
                        // Show would add another handler, and earlier callbacks would fire too.
                        leftButton.onClick.RemoveAllListeners();
                        rightButton.onClick.RemoveAllListeners();
                        leftButton.onClick.AddListener(() =>
                        {
                            // The callback is scheduled after delayAction seconds, while the log
                            // and the close happen at once.
                            Const.CallCallBack(onAdCompleted, control, type, Const.AdsAction.Completed, position, delayAction);
                            Const.LogAds(control, type, Const.AdsAction.Completed, position);
                            AdsClose();
                        });
                        // Only rewarded ads offer the second button, which reports a skip.
                        // Interstitials hide it, leaving completion as the only outcome.
                        if (type == Const.AdsType.Reward)
                        {
                            rightButton.gameObject.SetActive(true);
                            rightButton.onClick.AddListener(() =>
                            {
                                if (onSkipOrFailed != null)
                                    Const.CallCallBack(onSkipOrFailed, control, type, Const.AdsAction.Skip, position, delayAction);
                                Const.LogAds(control, type, Const.AdsAction.Skip, position);
                                AdsClose();
                            });
                        }
                        else
                            rightButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Banner types have no panel, so they complete after delayOpen plus
                    // delayAction seconds.
                    Const.CallCallBack(onAdCompleted, control, type, Const.AdsAction.Completed, position, delayAction);
                }
            });
        }

        public bool IsLoaded(bool logIfNotLoaded = false)
        {
            return defaultLoaded;
        }

        /// <summary>
        /// Always false, so a request never counts as pending.
        /// </summary>
        public bool IsRequesting()
        {
            return false;
        }
    }

}
