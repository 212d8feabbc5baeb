using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A zone on the ground that hurts what stands in it every interval for its maintain time;
	/// its hit areas open one after another, a spawn interval apart.
	/// </summary>
	public class DamageZoneDeal : BaseDeal
	{
		private readonly int m_colliderCount;
		private readonly float m_colliderSpawnInterval;
		private readonly Collider[] m_colliders;

		public DamageZoneDeal(DealDefineScript owner, GameObject explosionEffect, float maintainTime, float dealInterval, int colliderCount, float colliderSpawnInterval, Vector3 offset)
			: base(owner, maintainTime, true, dealInterval, 0)
		{
			m_colliderCount = colliderCount;
			m_colliderSpawnInterval = colliderSpawnInterval;
			Transform.position += Transform.rotation * offset;
			m_colliders = owner.GetComponentsInChildren<Collider>();
			SpawnEffect(explosionEffect, Transform.position, Transform.rotation);
			OpenColliders();
		}

		public override void Update()
		{
			base.Update();
			if (!m_finished)
				OpenColliders();
		}

		/// <summary>The first colliders open at once, one more every spawn interval.</summary>
		private void OpenColliders()
		{
			int open = m_colliderSpawnInterval > 0f ? 1 + (int)(m_elapsedTime / m_colliderSpawnInterval) : m_colliders.Length;
			open = Mathf.Min(open, m_colliderCount > 0 ? m_colliderCount : m_colliders.Length);
			for (int i = 0; i < m_colliders.Length; i++)
			{
				if (m_colliders[i] != null)
					m_colliders[i].enabled = i < open;
			}
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
