/*
 * Reports whether the device has a LAN or mobile data route by reading Unity's reachability,
 * without contacting any host.
 */
using UnityEngine;

namespace Sydelio.Common {
	public static class Networks {
		#region CONST

		public static bool IsInternetConnection() {
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		}

		#endregion
	}
}
