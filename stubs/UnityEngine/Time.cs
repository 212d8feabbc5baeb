// Stand-in for the Unity engine: Time; game time moves by StandInHost.Step, real time by the clock.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		internal static float s_time;
		internal static float s_deltaTime;
		internal static float s_unscaledDeltaTime;
		internal static int s_frameCount;

		public static float timeScale = 1f;

		public static float time
		{
			get { return s_time; }
		}

		public static float deltaTime
		{
			get { return s_deltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_unscaledDeltaTime; }
		}

		public static int frameCount
		{
			get { return s_frameCount; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)s_clock.Elapsed.TotalSeconds; }
		}
	}
}
