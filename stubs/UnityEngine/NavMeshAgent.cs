// Stand-in for the Unity engine: NavMeshAgent, what walks an object on the NavMesh; there is no
// NavMesh, so its settings are kept and only Warp moves the object.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public int areaMask = NavMesh.AllAreas;
		public float speed = 3.5f;
		public float baseOffset;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public Vector3 destination;

		/// <summary>Puts the object at the position at once.</summary>
		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			return true;
		}
	}
}
