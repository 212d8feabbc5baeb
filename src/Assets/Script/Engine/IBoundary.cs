/*
 * Bounding volume contract for intersection tests against other boundaries, AABB and OBB boxes,
 * and triangles given as three indices into a vertex array, plus plane distance, texture UV,
 * vertices and extents.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	public interface IBoundary
	{
		bool Intersect(IBoundary boundary);

		bool Intersect(AABB aabb);

		bool Intersect(OBB obb);

		bool IntersectTriangle(Vector3[] vertices, int index0, int index1, int index2);

		TriangleUtil.Intersect IntersectTriangle2(Vector3[] vertices, int index0, int index1, int index2);

		Vector3 Position { get; }

		float GetDistanceWithPlane(int index, Vector3 p);

		Vector2 GetTexUV(Vector3 vertex);

		Vector3[] GetVertices();

		void GetMinMax(out Vector3 boundaryMin, out Vector3 boundaryMax);
	}
}
