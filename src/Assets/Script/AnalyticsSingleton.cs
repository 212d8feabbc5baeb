using System;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The device's analytics and social sign-in services behind one object that lives across
	/// scenes. Events go to the log. This machine has no social platform: a sign-in reports
	/// failure and no account is signed in; there are no push notifications.
	/// </summary>
	public class AnalyticsSingleton : SingletonMonoBehaviour<AnalyticsSingleton>
	{
		public string facebookId = string.Empty;
		public string iosGameCenterId = string.Empty;
		public string googleId = string.Empty;
		public string twitterId = string.Empty;

		private bool m_isPushNotification;

		/// <summary>True until the first Google sign-in of this run was tried.</summary>
		public bool IsGoogleFirstLogin { get; private set; }

		/// <summary>Creates the object on the first call.</summary>
		public static void TryCreate()
		{
			DontDestroyOnLoad(Instance.gameObject);
		}

		private void AwakeSingleton()
		{
			IsGoogleFirstLogin = true;
		}

		public void SendLogEventWithType(LogEventType type)
		{
			Util.DevLogFormat("analytics: {0}", type);
		}

		public void SendLogEventLevelUp(int level)
		{
			Util.DevLogFormat("analytics: level up {0}", level);
		}

		public void SendLogEventStageClear(string stageName)
		{
			Util.DevLogFormat("analytics: stage clear {0}", stageName);
		}

		public void SendLogEventPurchase(decimal price, string currencyCode, string priceText, string transactionId)
		{
			Util.DevLogFormat("analytics: purchase {0} {1} ({2}) {3}", price, currencyCode, priceText, transactionId);
		}

		/// <summary>Reads again whether the device lets the game show notifications.</summary>
		public void UpdateIsPushNotification()
		{
			m_isPushNotification = false;
		}

		public bool IsEnableIosPushNotification()
		{
			return m_isPushNotification;
		}

		public string GetAdvertisingId()
		{
			return string.Empty;
		}

		/// <summary>Signs in on a platform; onResult gets whether it worked.</summary>
		public void LogIn(LoginType type, Action<bool> onResult, bool silent = false)
		{
			if (type == LoginType.GOOGLE)
			{
				IsGoogleFirstLogin = false;
			}
			if (onResult != null)
			{
				onResult(IsLogedIn(type));
			}
		}

		public bool IsLogedIn(LoginType type)
		{
			return !string.IsNullOrEmpty(GetAccessToken(type));
		}

		/// <summary>The platform's token; empty, as no platform signs in here.</summary>
		public string GetAccessToken(LoginType type)
		{
			return string.Empty;
		}

		/// <summary>Nothing to sign out of: no platform signs in here.</summary>
		public void LogOut(LoginType type)
		{
		}

		/// <summary>Signs out of the platform's plug-in only.</summary>
		public void InstantLogOut(LoginType type)
		{
			LogOut(type);
		}

		/// <summary>The player cancelled Game Center's sign-in: it is not tried again.</summary>
		public void LogoutIosGamecenterCancel()
		{
			LogOut(LoginType.GAMECENTER_IOS);
		}
	}
}
