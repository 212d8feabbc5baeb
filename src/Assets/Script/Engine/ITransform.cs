using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Something with a place and a facing in the scene.
	/// </summary>
	public interface ITransform
	{
		Vector3 Position { get; set; }

		Vector3 RootPosition { get; }

		float RotationY { get; set; }

		float Height { get; }

		Transform Transform { get; }
	}
}
