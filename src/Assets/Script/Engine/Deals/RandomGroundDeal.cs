using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// Blasts that fall one after another on random spots around the deal, every interval, each
	/// after its warning; the spots come from the deal's seed so every client sees the same. It
	/// ends after the set number of blasts.
	/// </summary>
	public class RandomGroundDeal : BaseDeal
	{
		public const float Radius = 5f;

		private readonly float m_interval;
		private readonly GameObject m_preExplosionEffect;
		private readonly GameObject m_explosionEffect;
		private readonly float m_explosionDelay;
		private readonly int m_explosionCount;
		private readonly GameObject m_eternalHitEffect;
		private readonly GameObject m_destroyHitEffect;
		private readonly System.Random m_random;
		private readonly Vector3 m_center;
		private readonly List<KeyValuePair<Vector3, float>> m_pending = new List<KeyValuePair<Vector3, float>>();
		private float m_nextTime;
		private int m_spawned;
		private int m_exploded;

		public RandomGroundDeal(DealDefineScript owner, float interval, GameObject preExplosionEffect, GameObject explosionEffect, float explosionDelay,
			int lastDealExplosionTime, int randomSeed, GameObject eternalHitEffect, GameObject destroyHitEffect)
			: base(owner, 0f, false, 0f, 0)
		{
			m_interval = interval;
			m_preExplosionEffect = preExplosionEffect;
			m_explosionEffect = explosionEffect;
			m_explosionDelay = explosionDelay;
			m_explosionCount = Mathf.Max(1, lastDealExplosionTime);
			m_eternalHitEffect = eternalHitEffect;
			m_destroyHitEffect = destroyHitEffect;
			m_random = new System.Random(randomSeed);
			m_center = Transform.position;
			m_damageEnabled = false;
			AttachEffect(eternalHitEffect);
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			if (m_spawned < m_explosionCount && m_elapsedTime >= m_nextTime)
			{
				m_nextTime += m_interval;
				m_spawned++;
				double angle = m_random.NextDouble() * 2.0 * System.Math.PI;
				float distance = (float)m_random.NextDouble() * Radius;
				Vector3 spot = m_center + new Vector3((float)System.Math.Cos(angle), 0f, (float)System.Math.Sin(angle)) * distance;
				SpawnEffect(m_preExplosionEffect, spot, Quaternion.identity);
				m_pending.Add(new KeyValuePair<Vector3, float>(spot, m_elapsedTime + m_explosionDelay));
			}
			m_damageEnabled = false;
			for (int i = m_pending.Count - 1; i >= 0; i--)
			{
				if (m_elapsedTime < m_pending[i].Value)
					continue;
				// The hit area moves onto the blast for this frame.
				Transform.position = m_pending[i].Key;
				SpawnEffect(m_explosionEffect, m_pending[i].Key, Quaternion.identity);
				m_pending.RemoveAt(i);
				m_exploded++;
				m_damageEnabled = true;
			}
			if (m_exploded >= m_explosionCount)
			{
				SpawnEffect(m_destroyHitEffect, m_center, Quaternion.identity);
				m_owner.FireDestroyDeal();
				Finish();
			}
		}

		/// <summary>Each blast may hit a target again.</summary>
		public override bool CanHit(CreatureScript target)
		{
			return m_damageEnabled && !m_finished;
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
