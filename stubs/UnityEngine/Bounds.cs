// Stand-in for the Unity engine: Bounds, an axis-aligned box.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents
		{
			get { return size * 0.5f; }
		}

		/// <summary>
		/// Read-only in this stub, while Unity's Bounds also lets min and max be set, which changes
		/// center and size.
		/// </summary>
		public Vector3 min
		{
			get { return center - extents; }
		}

		public Vector3 max
		{
			get { return center + extents; }
		}

		/// <summary>Whether the ray, forward from its origin, meets the box (slab test).</summary>
		public bool IntersectRay(Ray ray)
		{
			float near = 0f, far = float.MaxValue;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, low = { lo.x, lo.y, lo.z }, high = { hi.x, hi.y, hi.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < low[i] || origin[i] > high[i])
						return false;
					continue;
				}
				float t1 = (low[i] - origin[i]) / dir[i], t2 = (high[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			return true;
		}
	}
}
