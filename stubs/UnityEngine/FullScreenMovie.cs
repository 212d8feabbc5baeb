// Stand-in for the Unity engine: the options of Handheld.PlayFullScreenMovie.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		Hidden = 3
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFill = 2
	}
}
