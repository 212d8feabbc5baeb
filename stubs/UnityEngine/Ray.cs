// Stand-in for the Unity engine: Ray, an origin and a direction.
namespace UnityEngine
{
	public struct Ray
	{
		readonly Vector3 m_origin;
		readonly Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_origin; }
		}

		public Vector3 direction
		{
			get { return m_direction; }
		}
	}
}
