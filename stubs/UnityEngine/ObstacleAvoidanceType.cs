// Stand-in for the Unity engine: ObstacleAvoidanceType, how a NavMeshAgent steers round others.
namespace UnityEngine
{
	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0,
		HighQualityObstacleAvoidance = 4
	}
}
