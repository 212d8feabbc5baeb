/*
 * Moves a creature each frame through Push on the ground plane, in a mode chosen by the type given
 * at construction. MoveDirection keeps the given facing and pushes forward until another state
 * replaces it. The other types turn toward the destination, push toward it, and snap onto it and
 * finish once it is within one step. Start sends a MoveDirectionPacket with the facing it has just
 * set. End puts back the animation speed that Update scales by MoveSpeed.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace CreatureStates
{
	/// <summary>
	/// Running: toward a destination (MoveToPosition, Advance), finishing on arrival, or along a
	/// facing (MoveDirection) until replaced. Speed is the run speed times the MoveSpeed stat.
	/// </summary>
	public class MoveState : ICreatureState
	{
		/// <summary>Base run speed in units per second at MoveSpeed 1.</summary>
		public const float RunSpeed = 5f;
		/// <summary>
		/// A creature this close to its destination counts as arrived, even when its step is
		/// smaller.
		/// </summary>
		private const float ArriveDistance = 0.1f;

		private readonly CreatureScript m_creature;
		private readonly CreatureStateType m_type;
		private readonly Vector3 m_destination;
		private readonly float m_rotationY;

		public MoveState(CreatureScript creature, CreatureStateType type, Vector3 destination, float rotationY)
		{
			m_creature = creature;
			m_type = type;
			m_destination = destination;
			m_rotationY = rotationY;
		}

		public CreatureStateType Type { get { return m_type; } }
		public int Priority { get { return (int)StatePriority.Normal; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return true; } }

		public void Start()
		{
			if (m_type == CreatureStateType.MoveDirection)
				m_creature.RotationY = m_rotationY;
			else
				FaceDestination();
			m_creature.PlayAnimation(m_type == CreatureStateType.Advance ? "advance" : "run", false);
			m_creature.SendPacket(new MoveDirectionPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY, true));
		}

		private void FaceDestination()
		{
			Vector3 toDestination = m_destination - m_creature.Position;
			// Height is dropped so the facing is a pure yaw, whatever the height gap.
			toDestination.y = 0f;
			// Keeps the old facing when the destination is within 0.01 units, because LookRotation
			// of a near-zero vector has no usable direction.
			if (toDestination.sqrMagnitude > 0.0001f)
				m_creature.RotationY = Quaternion.LookRotation(toDestination).eulerAngles.y;
		}

		public void Update()
		{
			if (Finished)
				return;
			m_creature.AnimationSpeed = m_creature.Stat.MoveSpeed.Float;
			// Example: MoveSpeed 1.2 with a 0.02-second frame gives 5 × 1.2 × 0.02 = 0.12 units
			// this frame.
			float step = RunSpeed * m_creature.Stat.MoveSpeed.Float * Engine.Instance.DeltaTime;
			if (m_type == CreatureStateType.MoveDirection)
			{
				Vector3 forward = Quaternion.Euler(0f, m_rotationY, 0f) * Vector3.forward;
				// Only x and z are pushed, so height is left to whatever Push does.
				m_creature.Push(new Vector2(forward.x, forward.z) * step);
				return;
			}

			Vector3 toDestination = m_destination - m_creature.Position;
			toDestination.y = 0f;
			// Horizontal distance only, so a destination above or below still counts as reached.
			float distance = toDestination.magnitude;
			// Taking the larger of step and ArriveDistance stops overshoot: with a step of 0.12
			// and a distance of 0.11, the creature snaps onto the target instead of passing it.
			if (distance <= Mathf.Max(step, ArriveDistance))
			{
				// Takes x and z from the destination but keeps the creature's current height.
				m_creature.Position = new Vector3(m_destination.x, m_creature.Position.y, m_destination.z);
				Finished = true;
				return;
			}
			FaceDestination();
			// The unit direction times the step, so the move never exceeds the distance left,
			// which is larger than step here.
			Vector3 move = toDestination / distance * step;
			m_creature.Push(new Vector2(move.x, move.z));
		}

		public void End()
		{
			m_creature.AnimationSpeed = 1f;
		}
	}
}
