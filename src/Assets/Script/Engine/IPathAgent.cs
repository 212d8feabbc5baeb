using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// What a PathDriver moves: a position on the nav mesh, a speed and a place to go.
	/// </summary>
	public interface IPathAgent
	{
		Vector3 Position { get; set; }

		Vector3 PathDestination { get; }

		float PathMoveSpeed { get; }
	}
}
