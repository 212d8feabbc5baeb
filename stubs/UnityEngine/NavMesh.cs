// Stand-in for the Unity engine: NavMesh, the walkable surface; there is none, so no point is on it.
namespace UnityEngine
{
	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>False: no NavMesh point lies near.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			return false;
		}
	}
}
