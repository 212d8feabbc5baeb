// Stand-in for the Unity engine: Social, the platform's achievements; no one is signed in, so
// every report fails.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}
