// Stand-in for the Unity engine: Matrix4x4, an affine transform (columns: x, y, z axes and position).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		internal Vector3 m_x;
		internal Vector3 m_y;
		internal Vector3 m_z;
		internal Vector3 m_position;

		/// <summary>The direction turned and scaled, not moved.</summary>
		public Vector3 MultiplyVector(Vector3 vector)
		{
			return m_x * vector.x + m_y * vector.y + m_z * vector.z;
		}
	}
}
