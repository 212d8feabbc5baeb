/*
 * Start sets the rotation, takes the locks, plays the first animation and can send a stand packet.
 * Update advances to the next animation when the current one ends and decides when to finish.
 * Finish fires the end callback and notifies the creature once. End releases whatever locks Start
 * took, whether or not the state finished.
 */
using System;
using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
	/// <summary>
	/// Plays animations one after another. It finishes when the last one ends, or when the
	/// maintain time runs out; a looping last animation with no maintain time plays until
	/// replaced. It can lock invincibility and user control for its whole length.
	/// </summary>
	public class ActingState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly string[] m_animationNames;
		private readonly bool m_loop;
		private readonly float m_maintainTime;
		private readonly int m_priority;
		private readonly bool m_invincible;
		private readonly bool m_lockUserControl;
		private readonly bool m_sendPacket;
		private readonly Action m_onEnd;
		private readonly CreatureStateType m_type;
		private readonly float m_rotationY;
		private int m_index;
		private float m_elapsedTime;
		private Handle m_invincibleHandle;
		private Handle m_userControlHandle;

		/// <summary>
		/// NaN as the rotation tells Start to keep the creature's current facing.
		/// </summary>
		public ActingState(CreatureScript creature, string[] animationNames, bool loop, float maintainTime, int priority,
			bool invincible, bool lockUserControl, bool sendPacket, Action onEnd)
			: this(creature, animationNames, loop, maintainTime, priority, invincible, lockUserControl, sendPacket, onEnd, CreatureStateType.Acting, float.NaN)
		{
		}

		public ActingState(CreatureScript creature, string[] animationNames, bool loop, float maintainTime, int priority,
			bool invincible, bool lockUserControl, bool sendPacket, Action onEnd, CreatureStateType type, float rotationY)
		{
			m_creature = creature;
			m_animationNames = animationNames;
			m_loop = loop;
			m_maintainTime = maintainTime;
			m_priority = priority;
			m_invincible = invincible;
			m_lockUserControl = lockUserControl;
			m_sendPacket = sendPacket;
			m_onEnd = onEnd;
			m_type = type;
			m_rotationY = rotationY;
		}

		public CreatureStateType Type { get { return m_type; } }
		public int Priority { get { return m_priority; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return true; } }

		private bool IsLast
		{
			// With one animation the state is on the last one from the start; an empty array is
			// not handled.
			get { return m_index >= m_animationNames.Length - 1; }
		}

		public void Start()
		{
			if (!float.IsNaN(m_rotationY))
				m_creature.RotationY = m_rotationY;
			// The lock is taken with the largest duration, so only End releases it.
			if (m_invincible)
				m_invincibleHandle = m_creature.LockInvincible(float.MaxValue);
			// Control is halted only for the player's own creature, since it is the only one the
			// user steers.
			if (m_lockUserControl && m_creature.IsMySelf)
				m_userControlHandle = Engine.Instance.UserControlHalt.LockHalt();
			Play();
			if (m_sendPacket)
				m_creature.SendPacket(new ServerLibrary.Packets.StandPacket { NetID = m_creature.NetID, Position = m_creature.Position, RotationY = m_creature.RotationY });
		}

		private void Play()
		{
			// Only the last animation may loop; earlier ones always play once so the next can
			// follow.
			bool loop = IsLast && m_loop;
			m_creature.PlayAnimation(m_animationNames[m_index], !loop);
		}

		public void Update()
		{
			if (Finished)
				return;
			m_elapsedTime += Engine.Instance.DeltaTime;
			// The maintain time ends the state even in the middle of an animation.
			if (m_maintainTime > 0f && m_elapsedTime >= m_maintainTime)
			{
				Finish();
				return;
			}
			// Nothing advances until the current animation reports it is over.
			if (!m_creature.IsAnimationOver)
				return;
			if (!IsLast)
			{
				m_index++;
				Play();
			}
			else if (!m_loop || m_maintainTime > 0f)
			{
				if (m_maintainTime <= 0f)
					Finish();
			}
		}

		private void Finish()
		{
			Finished = true;
			if (m_onEnd != null)
				m_onEnd();
			// The creature is told which animation was playing at the end, which may not be the
			// last one in the list.
			m_creature.OnActingEnd(m_animationNames[m_index]);
		}

		/// <summary>
		/// Both handles are cleared, so a second End releases nothing.
		/// </summary>
		public void End()
		{
			if (m_invincibleHandle != null)
				m_creature.UnlockInvincible(m_invincibleHandle);
			if (m_userControlHandle != null)
				Engine.Instance.UserControlHalt.UnlockHalt(m_userControlHandle);
			m_invincibleHandle = null;
			m_userControlHandle = null;
		}
	}
}
