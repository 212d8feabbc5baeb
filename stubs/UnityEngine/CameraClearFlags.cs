// Stand-in for the Unity engine: CameraClearFlags, what a camera clears before it draws.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3
	}
}
