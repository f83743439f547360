/*
 * Wraps Google Mobile Ads for two full-screen formats, each a static class that holds its ad,
 * request and pending callbacks in static fields. Preload must run first. It picks the unit id and
 * creates and loads the ad, and it returns early when ads are disabled. Interstitials run the
 * caller's action once the ad closes, or at once when none is loaded. Rewarded videos run one of
 * two actions on close, chosen by whether a reward event arrived in between. Both formats then
 * load again for the next show.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using DG.Tweening;

namespace Assets.ThirdParty.Sydelio.Ads.AdmobPure{
	/******************************
	 * Interstitial
	 **/
	// No thing to edit here, just use ShowInterstitial (Action action) with action to perform after Ads close.
	public static class CommonIntertitialAdsPure
	{
		/// <summary>
		/// Created by RequestInterstitial. ShowInterstitial dereferences it whenever ads are
		/// enabled, so Preload must have run before the first show.
		/// </summary>
		private static InterstitialAd interstitial;
		private static AdRequest request;
		/// <summary>
		/// Held from ShowInterstitial until HandleOnAdClosed runs and clears it, so only the most
		/// recent caller's action runs.
		/// </summary>
		private static Action actionAfterDone;
		private static string adUnitId;
		private static string adUnitIdAndroid = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
		private static string adUnitIdIos = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

		public static void Preload ()
		{
			if (!global::Sydelio.Common.Build.IsAdsEnable)
				return;
			adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? adUnitIdIos : adUnitIdAndroid;
			RequestInterstitial ();
		}

		public static void RequestInterstitial ()
		{
			// Each call creates a new ad object and attaches all handlers to it. Reloads after a
			// close reuse this object and request through RequestInterstitialAgain.
			interstitial = new InterstitialAd (adUnitId);
			request = new AdRequest.Builder ().Build ();
			// Called when an ad request has successfully loaded.
			interstitial.OnAdLoaded += HandleOnAdLoaded;
			// Called when an ad request failed to load.
			interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			// Called when an ad is shown.
			interstitial.OnAdOpening += HandleOnAdOpened;
			// Called when the ad is closed.
			interstitial.OnAdClosed += HandleOnAdClosed;
			// Called when the ad click caused the user to leave the application.
			interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

			// Load the interstitial with the request.
			interstitial.LoadAd (request);
		}

		public static void ShowInterstitial (Action action = null)
		{
			// When ads are off or nothing is loaded, the action runs immediately so the game flow
			// continues without an ad.
			if (global::Sydelio.Common.Build.IsAdsEnable && interstitial.IsLoaded ()) {
				actionAfterDone = action;
				interstitial.Show ();
			} else if (action != null) {
				action ();
			}
		}

		public static void ShowInterstitialWithPercent (int percent, Action callback = null)
		{
			// Random.Range with int arguments returns 0 to 98. A percent of 30 therefore takes the
			// show path for rolls 0 to 29, which is 30 of 99 values. Any percent of 99 or more
			// always takes it, and 0 or less never does.
			if (UnityEngine.Random.Range (0, 99) < percent) {
				ShowInterstitial (callback);
				return;
			}
			if (callback != null)
				callback ();
		}

		public static void HandleOnAdLoaded (object sender, EventArgs args)
		{
			MonoBehaviour.print ("HandleAdLoaded event received");
		}

		public static void HandleOnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
			MonoBehaviour.print (
				"HandleFailedToReceiveAd event received with message: "
				+ args.Message);
			DOVirtual.DelayedCall (10f, RequestInterstitialAgain, true);
		}

		public static void HandleOnAdOpened (object sender, EventArgs args)
		{
			MonoBehaviour.print ("HandleAdOpened event received");
		}

		public static void HandleOnAdClosed (object sender, EventArgs args)
		{
			MonoBehaviour.print ("HandleAdClosed event received");
			// The caller's action runs before the reload starts. Clearing it afterwards keeps a
			// later close from running it again.
			if (actionAfterDone != null)
				actionAfterDone ();
			RequestInterstitialAgain ();
			actionAfterDone = null;
		}

		public static void HandleOnAdLeavingApplication (object sender, EventArgs args)
		{
			MonoBehaviour.print ("HandleAdLeavingApplication event received");
		}

		private static void RequestInterstitialAgain ()
		{
			MonoBehaviour.print ("Request again interstitial ads");
			interstitial.LoadAd (request);
		}
	}

	/******************************
	 * Video Reward
	 **/
	public static class CommonVideoRewardPure
	{
		private static RewardBasedVideoAd rewardBasedVideo;
		private static AdRequest request;
		private static string adUnitId;
		private static string adUnitIdAndroid = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
		private static string adUnitIdIos = "YOUR_IOS_REWARDED_AD_UNIT_ID";
		private static Action actionWhenFinish;
		private static Action actionWhenClose;
		/// <summary>
		/// Set by the reward event and read when the video closes to choose which action runs. It
		/// is reset after every close.
		/// </summary>
		private static bool isRewarded;
		/// <summary>
		/// Backs HasRewardVideo. It is set on load and cleared on load failure and when playback
		/// starts.
		/// </summary>
		private static bool IsVideoLoaded;

		public static void Preload ()
		{
			if (!global::Sydelio.Common.Build.IsAdsEnable)
				return;
			adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? adUnitIdIos : adUnitIdAndroid;
			RequestVideoReward ();
		}

		private static void RequestVideoReward ()
		{
			MobileAds.Initialize (adUnitId);
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			request = new AdRequest.Builder ().Build ();
			AddEvent ();
			RequestRewardBasedVideo ();
		}

		private static void AddEvent ()
		{
			rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
			rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		}

		private static void RequestRewardBasedVideo ()
		{
			rewardBasedVideo.LoadAd (request, adUnitId);
		}

		public static void ShowVideo (Action actionFinish = null, Action actionClose = null)
		{
			// Unlike ShowInterstitial, nothing runs when ads are off or no video is loaded;
			// neither action is called in that case.
			if (global::Sydelio.Common.Build.IsAdsEnable && rewardBasedVideo.IsLoaded ()) {
				actionWhenFinish = actionFinish;
				actionWhenClose = actionClose;
				rewardBasedVideo.Show ();
			}
		}

		public static bool HasRewardVideo ()
		{
			return IsVideoLoaded;
		}

		public static void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
		{
			IsVideoLoaded = true;
		}

		public static void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
			IsVideoLoaded = false;
			// Retries a failed load after 10 seconds. The true argument makes DOTween ignore
			// Time.timeScale, so the retry still fires while the game is paused.
			DOVirtual.DelayedCall (10f, RequestRewardBasedVideo, true);
		}

		public static void HandleRewardBasedVideoOpened (object sender, EventArgs args)
		{
		}

		public static void HandleRewardBasedVideoStarted (object sender, EventArgs args)
		{
			// Clearing on start rather than on close makes HasRewardVideo turn false as soon as
			// the current video is being used.
			IsVideoLoaded = false;
		}

		public static void HandleRewardBasedVideoClosed (object sender, EventArgs args)
		{
			// A close with no reward event counts as a skip and runs the close action; otherwise
			// the finish action runs.
			if (!isRewarded) {
				if (actionWhenClose != null)
					actionWhenClose ();
			} else {
				if (actionWhenFinish != null)
					actionWhenFinish ();
			}
			// Starts loading the next video, then resets the reward flag so the next close is
			// judged on its own events.
			RequestRewardBasedVideo ();
			isRewarded = false;
		}

		public static void HandleRewardBasedVideoRewarded (object sender, Reward args)
		{
			isRewarded = true;
		}

		public static void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
		{
		}
	}
}
