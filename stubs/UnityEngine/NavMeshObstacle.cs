// Stand-in for the Unity engine: NavMeshObstacle.
namespace UnityEngine
{
	public class NavMeshObstacle : Behaviour
	{
	}
}
