using Assets.Script.Engine;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// Eases the camera's distance toward the player's current size: the distance offset
	/// follows the player's height (riding, transforming) a little each frame.
	/// </summary>
	public class DistanceOffsetTracer
	{
		public const float BaseHeight = 2f;
		public const float TraceSpeed = 2f;

		public float Offset { get; private set; }

		public void Update(CreatureScript player, float deltaTime)
		{
			if (Util.IsNull(player) || Engine.Engine.Instance.Camera == null)
				return;
			float target = player.IsRiding ? BaseHeight : Mathf.Max(0f, player.Height - BaseHeight);
			float step = TraceSpeed * deltaTime;
			Offset = Offset < target ? Mathf.Min(target, Offset + step) : Mathf.Max(target, Offset - step);
			Engine.Engine.Instance.Camera.DistanceTracingOffset = Offset;
		}
	}
}
