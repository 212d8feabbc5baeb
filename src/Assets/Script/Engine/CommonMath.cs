using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>The arithmetic of combat: percentages, angles on the ground plane, distances, screen edges.</summary>
	public static class CommonMath
	{
		/// <summary>percent of value (value 200, percent 15: 30).</summary>
		public static float PercentValue(float value, float percent)
		{
			return value * percent / 100f;
		}

		/// <summary>percent of a whole value, cut to a whole number (value 200, percent 15.5: 31).</summary>
		public static int PercentValue(int value, float percent)
		{
			return (int)(value * percent / 100f);
		}

		/// <summary>The part of value in ten-thousandths (value 200, 1500: 30).</summary>
		public static int ManPercentValue(long value, long perTenThousand)
		{
			return (int)((long)value * perTenThousand / 10000);
		}

		/// <summary>The Y angle (degrees, 0 toward +z, clockwise) that faces from one position to another.</summary>
		public static float GetRotationY(Vector3 from, Vector3 to)
		{
			return (float)Math.Atan2(to.x - from.x, to.z - from.z) * Mathf.Rad2Deg;
		}

		public static float GetRotationY(ITransform from, ITransform to)
		{
			return GetRotationY(from.Position, to.Position);
		}

		/// <summary>The ground direction (x, z) of a Y angle.</summary>
		public static Vector2 RotateToVec2(float rotationY)
		{
			float radian = rotationY * Mathf.Deg2Rad;
			return new Vector2((float)Math.Sin(radian), (float)Math.Cos(radian));
		}

		/// <summary>Turns a ground direction (x, z) by degrees, clockwise like the Y angle.</summary>
		public static void Rotate(ref Vector2 direction, float degrees)
		{
			float radian = -degrees * Mathf.Deg2Rad;
			float cos = (float)Math.Cos(radian);
			float sin = (float)Math.Sin(radian);
			direction = new Vector2(direction.x * cos - direction.y * sin, direction.x * sin + direction.y * cos);
		}

		/// <summary>The distance on the ground plane.</summary>
		public static float GetDistance(Vector3 a, Vector3 b)
		{
			return new Vector2(a.x - b.x, a.z - b.z).magnitude;
		}

		public static float GetDistance(ITransform a, ITransform b)
		{
			return GetDistance(a.Position, b.Position);
		}

		/// <summary>
		/// Where a world position out of the main camera's view meets the screen's edge, and the
		/// angle (degrees) of the arrow pointing at it; false while the position is in view.
		/// </summary>
		public static bool GetEdgeViewportPoint(Vector3 position, out Vector3 viewportPosition, out float rotation)
		{
			Camera camera = Camera.main;
			Vector3 viewport = camera != null ? camera.WorldToViewportPoint(position) : new Vector3(0.5f, 0.5f, 1f);
			if (viewport.z < 0f)
			{
				viewport = new Vector3(1f - viewport.x, 1f - viewport.y, -viewport.z);
			}
			Vector2 fromCentre = new Vector2(viewport.x - 0.5f, viewport.y - 0.5f);
			rotation = (float)Math.Atan2(fromCentre.y, fromCentre.x) * Mathf.Rad2Deg;
			bool outside = Mathf.Abs(fromCentre.x) > 0.5f || Mathf.Abs(fromCentre.y) > 0.5f;
			float scale = Mathf.Max(Mathf.Abs(fromCentre.x), Mathf.Abs(fromCentre.y)) * 2f;
			if (outside && scale > 0f)
			{
				fromCentre /= scale;
			}
			viewportPosition = new Vector3(fromCentre.x + 0.5f, fromCentre.y + 0.5f, 0f);
			return outside;
		}
	}
}
