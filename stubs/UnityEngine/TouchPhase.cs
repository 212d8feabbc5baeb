// Stand-in for the Unity engine: TouchPhase, what a finger is doing.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved
	}
}
