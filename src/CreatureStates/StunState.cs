/*
 * Holds a creature stunned: Start turns it to the given rotation, plays "stun", applies the
 * Defenseless option buffs and sends a DealResultPacket with DefeatType.Stun. Update finishes the
 * state when the animation ends (if endWithAnimation) or when the timer reaches zero (unless it is
 * Infinite), while scaling animation speed by EtcSpeed. End restores animation speed 1.
 */
using System;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;

namespace CreatureStates
{
	public class StunState : ICreatureState
	{
		/// <summary>
		/// Timer sentinel; it is the default, so the timer is off unless a duration is passed.
		/// </summary>
		public const float Infinite = -1f;
		private readonly CreatureScript m_creature;
		private readonly float m_rotationY;
		private readonly bool m_isLongRange;
		private readonly bool m_endWithAnimation;
		private float m_remainStunTime;
		public StunState(CreatureScript creature, float rotationY, bool isLongRange, bool endWithAnimation = true, float remainStunTime = -1f)
		{
			m_creature = creature;
			m_rotationY = rotationY;
			m_isLongRange = isLongRange;
			m_endWithAnimation = endWithAnimation;
			m_remainStunTime = remainStunTime;
		}
		public CreatureStateType Type { get { return CreatureStateType.Stun; } }
		public void Update()
		{
			if(Finished) return;
			if(m_endWithAnimation && m_creature.IsAnimationOver) Finished = true;
			// Example: 2 s with a delta of 0.5 reaches exactly 0 on the fourth update, since
			// Mathf.Max clamps at 0. With endWithAnimation false and Infinite, only Abort ends the
			// state.
			if(m_remainStunTime != Infinite)
			{
				m_remainStunTime = Mathf.Max(m_remainStunTime - Engine.Instance.DeltaTime, 0f);
				if(m_remainStunTime == 0f) Finished = true;
			}
			m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;
		}
		/// <summary>
		/// Zeroing the timer keeps a later Update from treating the stun as still running.
		/// </summary>
		public void Abort()
		{
			Finished = true;
			m_remainStunTime = 0f;
		}
		public int Priority { get { return 22; } }
		public bool Finished { get; private set; }
		public void Start()
		{
			m_creature.RotationY = m_rotationY;
			m_creature.PlayAnimation("stun");
			m_creature.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.Defenseless, 0, true);
			SendPacket();
		}
		private void SendPacket()
		{
			var packet = new DealResultPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY, DefeatType.Stun, GroggyType.None, m_isLongRange, 0f, false, false, 0f, 0f);
			m_creature.SendPacket(packet);
		}
		public void End()
		{
			m_creature.AnimationSpeed = 1f;
		}
		public bool CanWarp { get { return false; } }
	}
}
