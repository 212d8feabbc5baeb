using System;
using UnityEngine;

namespace Assets.Script.Service.NetworkState
{
	/// <summary>
	/// Receives signal-strength reports from the platform (sent to the "NetworkStateReceiver"
	/// object as OnNetworkStrength messages) and passes them to the one active listener.
	/// </summary>
	public class NetworkStateReceiver : MonoBehaviour
	{
		private static NetworkStateReceiver s_instance;
		private Action<int> m_callback;

		/// <summary>The last reported strength, or -1 before any report.</summary>
		public static int LastStrength = -1;

		public static NetworkStateReceiver Instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject go = new GameObject("NetworkStateReceiver");
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<NetworkStateReceiver>();
				}
				return s_instance;
			}
		}

		/// <summary>Makes callback the listener, replacing any earlier one.</summary>
		public void ActivateReceiver(Action<int> callback)
		{
			m_callback = callback;
		}

		/// <summary>Platform message: the strength (0 to 100) as text.</summary>
		public void OnNetworkStrength(string strength)
		{
			int value;
			if (!int.TryParse(strength, out value))
				return;
			LastStrength = value;
			if (m_callback != null)
				m_callback(value);
		}
	}
}
