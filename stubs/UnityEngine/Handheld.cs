// Stand-in for the Unity engine: Handheld, phone features; there is no movie player.
namespace UnityEngine
{
	public static class Handheld
	{
		/// <summary>There is nothing to shake.</summary>
		public static void Vibrate()
		{
		}

		/// <summary>False: no movie is played.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return false;
		}
	}
}
