using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Something the camera can follow or frame: creatures and breakable objects.
	/// </summary>
	public interface ICameraTarget
	{
		Vector3 CameraTargetPosition { get; }

		Transform Transform { get; }
	}
}
