/*
 * Holds three event name strings, each equal to its own field name, inside the Sydelio.Common
 * namespace.
 */
using UnityEngine;
namespace Sydelio.Common {
	public class EventName {

		public const string OnGameRevival = "OnGameRevival";
		public const string OnPurcharseXmasSuccess = "OnPurcharseXmasSuccess";
		public const string OnXmasCandyChange = "OnXmasCandyChange";
	}
	
}
