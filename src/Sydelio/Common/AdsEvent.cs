/*
 * Event payload types for ad availability: the two available flags print as available=true or
 * false through ToString, and Frequency lists five levels.
 */
namespace Sydelio.Common {
	public static class AdsEvent {
		public struct OnRewardVideoChanged {
			public bool available;

			public override string ToString () {
				return string.Format ("available={0}", available);
			}
		}

		public class OnInterstitialOpen {} public class OnInterstitialClose {} public class OnInterstitialLoaded {} public class OnInterstitialFailed {}
		public class OnRewardVideoOpen {} public class OnRewardVideoClose {} public class OnRewardVideoLoaded {} public class OnRewardVideoFailed {}

		public enum Frequency {
			X1,
			X2,
			X3,
			X4,
			X5
		}

		public class OnInterstitialChanged {
			public bool available;

			public override string ToString () {
				return string.Format ("available={0}", available);
			}
		}
	}
}
