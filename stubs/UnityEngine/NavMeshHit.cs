// Stand-in for the Unity engine: NavMeshHit, a point found on the NavMesh.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position;
		public int mask;
	}
}
