/*
 * Holds an axis-aligned box by its two corners and tests whether two such boxes overlap.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>An axis-aligned box, by its corners.</summary>
	public struct AABB
	{
		public Vector3 Min;
		public Vector3 Max;

		public AABB(Vector3 min, Vector3 max)
		{
			Min = min;
			Max = max;
		}

		public bool Intersect(AABB other)
		{
			// Every comparison is inclusive, so boxes that only touch at a face or edge count as
			// intersecting.
			return Min.x <= other.Max.x && Max.x >= other.Min.x
				&& Min.y <= other.Max.y && Max.y >= other.Min.y
				&& Min.z <= other.Max.z && Max.z >= other.Min.z;
		}
	}
}
