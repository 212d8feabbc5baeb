using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>A turned box: its center, half sizes and rotation.</summary>
	public struct OBB
	{
		public Vector3 Center;
		public Vector3 Extents;
		public Quaternion Rotation;

		public OBB(Vector3 center, Vector3 extents, Quaternion rotation)
		{
			Center = center;
			Extents = extents;
			Rotation = rotation;
		}

		/// <summary>Whether a point lies in the box.</summary>
		public bool Contains(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(Rotation) * (point - Center);
			return Mathf.Abs(local.x) <= Extents.x && Mathf.Abs(local.y) <= Extents.y && Mathf.Abs(local.z) <= Extents.z;
		}
	}
}
