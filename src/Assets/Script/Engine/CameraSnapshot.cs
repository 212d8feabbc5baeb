/*
 * Holds one serializable set of orbit-camera settings and blends or copies them. Lerp always
 * builds a new snapshot, so both endpoints stay unchanged while a caller animates between them.
 */
using UnityEngine;

namespace Assets.Script.Engine {
	[System.Serializable]
	public class CameraSnapshot {
		[Range(1f, 20f)]
		public float Distance;
		[Range(1f, 179f)]
		public float Fov;
		[Range(-45f, 89f)]
		public float Latitude;
		/// <summary>
		/// Longitude has no Range limit. Lerp wraps it, so blending 350 to 10 at f = 0.5 gives 360,
		/// the same direction as 0, not 180.
		/// </summary>
		public float Longitude;
		[Range(-3f, 3f)]
		public float HeightOffset;
		[Range(-10f, 10f)]
		public float RightShift;
		public bool FollowTargetRotation;

		public CameraSnapshot(float distance, float fov, float latitude, float longitude, float heightOffset, float rightShift, bool followTargetRotation) {
			Distance = distance;
			Fov = fov;
			Latitude = latitude;
			Longitude = longitude;
			HeightOffset = heightOffset;
			RightShift = rightShift;
			FollowTargetRotation = followTargetRotation;
		}
		/// <summary>
		/// Blends two snapshots. Angles are blended along the shortest path; the rotation flag is taken from the target.
		/// </summary>
		public static CameraSnapshot Lerp(CameraSnapshot lhs, CameraSnapshot rhs, float f) {
			return new CameraSnapshot(
				Mathf.Lerp(lhs.Distance, rhs.Distance, f),
				Mathf.Lerp(lhs.Fov, rhs.Fov, f),
				Mathf.LerpAngle(lhs.Latitude, rhs.Latitude, f),
				Mathf.LerpAngle(lhs.Longitude, rhs.Longitude, f),
				Mathf.Lerp(lhs.HeightOffset, rhs.HeightOffset, f),
				Mathf.Lerp(lhs.RightShift, rhs.RightShift, f),
				rhs.FollowTargetRotation);
		}
		/// <summary>
		/// All fields are value types, so edits to the copy never reach the original.
		/// </summary>
		public CameraSnapshot Clone() {
			return new CameraSnapshot(Distance, Fov, Latitude, Longitude, HeightOffset, RightShift, FollowTargetRotation);
		}
	}
}
