using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A hole that pulls in what is near it for its maintain time, hitting every interval, and
	/// after its delay fires its sub deal a number of times, one every interval.
	/// </summary>
	public class BlackHoleDeal : BaseDeal
	{
		private readonly float m_speed;
		private readonly GameObject m_bulletDestroyEffect;
		private readonly float m_explosionDelay;
		private readonly float m_interval;
		private readonly int m_count;
		private int m_fired;

		public BlackHoleDeal(DealDefineScript owner, float maintainTime, float speed, Vector3 offset, GameObject bulletEffect, GameObject bulletDestroyEffect,
			float dealInterval, float explosionDelay, float interval, int count)
			: base(owner, maintainTime, true, dealInterval, 0)
		{
			m_speed = speed;
			m_bulletDestroyEffect = bulletDestroyEffect;
			m_explosionDelay = explosionDelay;
			m_interval = interval;
			m_count = count;
			Transform.position += Transform.rotation * offset;
			AttachEffect(bulletEffect);
		}

		public override void Update()
		{
			if (m_maintainTime > 0f && m_elapsedTime + DeltaTime >= m_maintainTime && !m_finished)
			{
				SpawnEffect(m_bulletDestroyEffect, Transform.position, Transform.rotation);
				m_owner.FireDestroyDeal();
			}
			base.Update();
			if (m_finished)
				return;
			while (m_fired < m_count && m_elapsedTime >= m_explosionDelay + m_fired * m_interval)
			{
				m_fired++;
				m_owner.FireSubDeal();
			}
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			m_owner.Pull(target, m_speed * DeltaTime, Transform.position);
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
