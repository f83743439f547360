/*
 * A ScriptableObject asset named by ResourceName that holds per-platform switches, API links and
 * flags for which ad formats to use.
 */
using UnityEngine;

namespace Sydelio.Common {
	public class SydelioAdsConfig : ScriptableObject {
		#region FIELDS

		//         android
		public bool enableAndroid;
		public string androidApiLink;
		// ios
		public bool enableIos;
		public string iosApiLink;

		// custom
		public const string ResourceName = "SydelioAdsConfig";
		public bool useBanner;
		public bool useInterstitial;
		public bool useRewardVideo;
		public bool useUnityAds;

		#endregion
	}
}
