using System.Collections.Generic;

namespace Assets.Script
{
	/// <summary>
	/// The Google services of the device: its push token and the local notifications the game
	/// schedules (one a push type). This machine has no push service: its token is empty and the
	/// notifications are only kept.
	/// </summary>
	public static class GoogleHandler
	{
		public struct LocalPush
		{
			public int RemainSec;
			public string Title;
			public string Message;
		}

		private static readonly Dictionary<LocalPushType, LocalPush> s_localPushes = new Dictionary<LocalPushType, LocalPush>();

		public static string GetPushToken()
		{
			return string.Empty;
		}

		public static void AddLocalPush(LocalPushType type, int remainSec, string title, string message)
		{
			s_localPushes[type] = new LocalPush { RemainSec = remainSec, Title = title, Message = message };
		}

		public static void CancelLocalPush(LocalPushType type)
		{
			s_localPushes.Remove(type);
		}
	}
}
