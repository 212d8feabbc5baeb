/*
 * Drifts forward at the move speed for its maintain time and hits repeatedly at its deal interval.
 * Each hit pulls the target toward the deal's position and, unless the target is massive, lifts
 * it. After a set time it turns gradually toward the first attackable boss. Starting at the
 * explosion delay, it fires the owner's sub deal count times, one interval apart.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A pulling force that moves: it drifts ahead (turning toward a boss after a while), pulls
	/// and lifts what it catches, hits every interval, and fires its sub deal after its delay.
	/// </summary>
	public class KineticPullDeal : BaseDeal
	{
		private readonly float m_speed;
		private readonly float m_moveSpeed;
		private readonly float m_maxHeight;
		private readonly float m_explosionDelay;
		private readonly float m_interval;
		private readonly int m_count;
		private readonly float m_chasingBossAfter;
		private readonly float m_chasingAngle;
		/// <summary>
		/// How many sub deals have been fired so far; it never exceeds m_count.
		/// </summary>
		private int m_fired;

		public KineticPullDeal(DealDefineScript owner, float maintainTime, float speed, float moveSpeed, Vector3 offset, GameObject bulletEffect,
			float dealInterval, float maxHeight, float explosionDelay, float interval, int count, float chasingBossAfter, float chasingAngle)
			: base(owner, maintainTime, true, dealInterval, 0)
		{
			m_speed = speed;
			m_moveSpeed = moveSpeed;
			m_maxHeight = maxHeight;
			m_explosionDelay = explosionDelay;
			m_interval = interval;
			m_count = count;
			m_chasingBossAfter = chasingBossAfter;
			m_chasingAngle = chasingAngle;
			Transform.position += Transform.rotation * offset;
			AttachEffect(bulletEffect);
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			// Chasing is off when m_chasingBossAfter is zero or less.
			if (m_chasingBossAfter > 0f && m_elapsedTime >= m_chasingBossAfter)
			{
				CreatureScript boss = FindBoss();
				if (boss != null)
				{
					// Turns by at most m_chasingAngle·DeltaTime degrees of yaw a frame toward the
					// boss.
					float yaw = TurnToward(Transform.rotation.eulerAngles.y, YawTo(Transform.position, boss.Position), m_chasingAngle * DeltaTime);
					Transform.rotation = Quaternion.Euler(0f, yaw, 0f);
				}
			}
			Transform.position += Transform.forward * m_moveSpeed * DeltaTime;
			// A loop rather than an if, so a long frame fires every sub deal it passed. With delay
			// 1, interval 0.5 and count 3, they fire at 1, 1.5 and 2 seconds.
			while (m_fired < m_count && m_elapsedTime >= m_explosionDelay + m_fired * m_interval)
			{
				m_fired++;
				m_owner.FireSubDeal();
			}
		}

		private CreatureScript FindBoss()
		{
			if (Engine.Instance.CreatureRepository == null)
				return null;
			foreach (CreatureScript creature in Engine.Instance.CreatureRepository.Targets)
			{
				// Returns the first match in repository order, skipping destroyed entries and
				// creatures the attacker cannot attack.
				if (!Util.IsNull(creature) && CreatureTypeHelper.IsBoss(creature.CreatureType) && Attacker.IsAttackable(creature))
					return creature;
			}
			return null;
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			// The pull step is scaled by this frame's time, so the pull strength is per second.
			m_owner.Pull(target, m_speed * DeltaTime, Transform.position, false);
			if (!CreatureTypeHelper.IsMassive(target.CreatureType))
				target.SetNavMeshAgentOffset(Mathf.Min(m_maxHeight, m_elapsedTime * m_maxHeight));
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
