/*
 * Pins a rider to its mount every frame. The rider takes the mount's RideBone position, or the
 * mount's position if there is no bone, and the mount's yaw. Start marks IsRiding and turns off
 * the nav mesh agent so it does not move the rider, and End turns both back. The state ends on
 * Release or as soon as the mount is gone or dead. Play lets outside code switch the riding
 * animation.
 */
using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
	/// <summary>
	/// Sitting on a mount: the rider follows the mount's saddle and plays the riding animation
	/// that matches what the mount does, until Release.
	/// </summary>
	public class RidingState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly CreatureScript m_ridable;

		public RidingState(CreatureScript creature, CreatureScript ridable)
		{
			m_creature = creature;
			m_ridable = ridable;
		}

		public CreatureStateType Type { get { return CreatureStateType.Riding; } }
		public int Priority { get { return (int)StatePriority.Riding; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return false; } }

		public void Release()
		{
			Finished = true;
		}

		public void Play(string animationName)
		{
			m_creature.PlayAnimation(animationName, false);
		}

		public void Start()
		{
			m_creature.IsRiding = true;
			m_creature.SetEnableNavMeshAgent(false);
			Play("ride_stand");
		}

		public void Update()
		{
			// A mount that is gone or dead ends the ride on its own, without waiting for Release.
			if (Util.IsNull(m_ridable) || m_ridable.IsDead)
			{
				Finished = true;
				return;
			}
			Transform bone = m_ridable.RideBone;
			m_creature.Transform.position = bone != null ? bone.position : m_ridable.Position;
			m_creature.Transform.rotation = Quaternion.Euler(0f, m_ridable.RotationY, 0f);
		}

		public void End()
		{
			m_creature.IsRiding = false;
			m_creature.SetEnableNavMeshAgent(true);
			// The agent is back on, and the saddle position came from the mount, so the rider's
			// position is passed through GetValidPosition.
			m_creature.Position = m_creature.GetValidPosition(m_creature.Position);
		}
	}
}
