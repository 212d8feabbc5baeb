/*
 * Plays a creature's drop off the map and then kills it. Start sets the facing, plays the fall
 * animation, places the creature at the given position and, for the local player only, counts a
 * fall kill. Each Update lowers the creature at FallSpeed units per second. Once FallTime has
 * built up, Update marks the state finished and calls Die with the stored attacker, and the
 * Finished check stops that call from ever happening twice.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace CreatureStates
{
	/// <summary>
	/// Dropping off the map: the creature sinks out of sight for FallTime seconds and then dies,
	/// the kill going to the last attacker.
	/// </summary>
	public class FallingState : ICreatureState
	{
		public const float FallTime = 1.5f;
		/// <summary>
		/// At 10 units per second over FallTime's 1.5 seconds, the creature sinks about 15 units
		/// before it dies.
		/// </summary>
		private const float FallSpeed = 10f;

		private readonly CreatureScript m_creature;
		private readonly NetID m_attackerNetID;
		private readonly Vector3 m_position;
		private readonly float m_rotationY;
		private float m_elapsedTime;

		public FallingState(CreatureScript creature, NetID attackerNetID, Vector3 position, float rotationY)
		{
			m_creature = creature;
			m_attackerNetID = attackerNetID;
			m_position = position;
			m_rotationY = rotationY;
		}

		public CreatureStateType Type { get { return CreatureStateType.Falling; } }
		public int Priority { get { return (int)StatePriority.Dead; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return false; } }

		public void Start()
		{
			m_creature.RotationY = m_rotationY;
			m_creature.PlayAnimation("fall", false);
			m_creature.StartFalling();
			m_creature.Transform.position = m_position;
			if (m_creature.IsMySelf && Engine.Instance.CombatRecorder != null)
				Engine.Instance.CombatRecorder.IncFallKillCount();
		}

		public void Update()
		{
			if (Finished)
				return;
			m_elapsedTime += Engine.Instance.DeltaTime;
			m_creature.Transform.position += Vector3.down * FallSpeed * Engine.Instance.DeltaTime;
			// With 0.5-second frames, elapsed time reaches 1.5 on the third Update, and Die is
			// called then.
			if (m_elapsedTime >= FallTime)
			{
				Finished = true;
				m_creature.Die(DefeatType.None, m_attackerNetID, true, false, false);
			}
		}

		public void End()
		{
		}
	}
}
