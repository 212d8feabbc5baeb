using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Turns the player's move input into moves: a direction keeps it running that way, no
	/// input stops it. canMove blocks the input (while a dialog needs the screen).
	/// </summary>
	public class MoveController
	{
		private readonly CreatureScript m_creature;
		private bool m_moving;

		public MoveController()
			: this(null)
		{
		}

		public MoveController(CreatureScript creature)
		{
			m_creature = creature;
			canMove = true;
		}

		public bool canMove { get; set; }

		private CreatureScript Creature
		{
			get { return m_creature ?? Engine.Instance.Player; }
		}

		/// <summary>A move input on the ground plane; zero (or a blocked input) stops the run.</summary>
		public void Move(Vector2 direction)
		{
			CreatureScript creature = Creature;
			if (Util.IsNull(creature) || creature.IsDead)
				return;
			if (!canMove || Engine.Instance.UserControlHalt.Halt || direction.sqrMagnitude < 0.01f)
			{
				if (m_moving && CreatureStateTypeHelper.IsMoveState(creature.CurrentStateType))
					creature.Stand();
				m_moving = false;
				return;
			}
			m_moving = true;
			float cameraYaw = Engine.Instance.Camera != null ? Engine.Instance.Camera.GetRotationY() : 0f;
			float rotationY = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg + cameraYaw;
			creature.MoveDirection(rotationY);
		}
	}
}
