/*
 * Runs a creature's appearance while keeping it invincible. Start takes an invincibility lock with
 * no practical time limit, plays the spawn animation if asked, and registers the spawn deals only
 * when there are some and the creature is under this client's control. It also sends a SpawnPacket
 * with HP and respawn count if asked. The state finishes when the animation is over, or at once
 * without one. End releases the lock through the saved handle and then runs the callback.
 */
using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;

namespace CreatureStates
{
	/// <summary>
	/// Appearing: invincible while the spawn animation plays, with the spawn deals fired at the
	/// start and the callback run at the end.
	/// </summary>
	public class SpawnState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly AttackTable.Deal[] m_deals;
		private readonly Action m_onSpawnEnd;
		private readonly bool m_playAnimation;
		private readonly bool m_sendPacket;
		/// <summary>
		/// Kept from Start because End needs the same handle to undo the lock.
		/// </summary>
		private Handle m_invincibleHandle;

		public SpawnState(CreatureScript creature, AttackTable.Deal[] deals, Action onSpawnEnd, bool playAnimation, bool sendPacket)
		{
			m_creature = creature;
			m_deals = deals;
			m_onSpawnEnd = onSpawnEnd;
			m_playAnimation = playAnimation;
			m_sendPacket = sendPacket;
		}

		/// <summary>
		/// Read on every access, so a change to m_isSpawnClimbing after Start changes the reported
		/// type.
		/// </summary>
		public CreatureStateType Type { get { return m_creature.m_isSpawnClimbing ? CreatureStateType.ClimbingSpawn : CreatureStateType.Spawn; } }
		public int Priority { get { return (int)StatePriority.Riding; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return true; } }

		public void Start()
		{
			// float.MaxValue makes the lock last until End releases it, however long the animation
			// runs.
			m_invincibleHandle = m_creature.LockInvincible(float.MaxValue, false);
			if (m_playAnimation)
				m_creature.PlayAnimation("spawn", true);
			if (m_deals != null && m_deals.Length > 0 && m_creature.IsUnderMyControl)
				m_creature.RegisterStandAloneDeals(m_deals);
			if (m_sendPacket)
				m_creature.SendPacket(new SpawnPacket { NetID = m_creature.NetID, Position = m_creature.Position, RotationY = m_creature.RotationY, HP = m_creature.Hp.RawValue, RespawnCount = m_creature.RespawnCount });
			// Without the animation there is nothing to wait for, so the state ends on the first
			// check.
			if (!m_playAnimation)
				Finished = true;
		}

		public void Update()
		{
			if (!Finished && m_creature.IsAnimationOver)
				Finished = true;
		}

		public void End()
		{
			m_creature.UnlockInvincible(m_invincibleHandle);
			if (m_onSpawnEnd != null)
				m_onSpawnEnd();
		}
	}
}
