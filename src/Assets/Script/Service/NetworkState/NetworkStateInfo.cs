using UnityEngine;

namespace Assets.Script.Service.NetworkState
{
	/// <summary>The device's current connection: its kind and its signal strength (0 to 100).</summary>
	public static class NetworkStateInfo
	{
		public enum NetworkType
		{
			Unknown,
			Cellular,
			Wifi,
			Disconnected
		}

		public static NetworkType GetCurrentNetworkType()
		{
			switch (Application.internetReachability)
			{
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				return NetworkType.Cellular;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				return NetworkType.Wifi;
			default:
				return NetworkType.Disconnected;
			}
		}

		/// <summary>
		/// The last strength the platform reported; with no report yet a connected device counts
		/// as full strength and a disconnected one as 0.
		/// </summary>
		public static int GetNetworkStrength()
		{
			if (NetworkStateReceiver.LastStrength >= 0)
				return NetworkStateReceiver.LastStrength;
			return GetCurrentNetworkType() == NetworkType.Disconnected ? 0 : 100;
		}
	}
}
