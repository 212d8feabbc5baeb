/*
 * Spawns its explosion effect after a delay, then after a further damage delay turns on hits. From
 * then on it grows Radius each frame at the growing speed, scaling the transform to match, and
 * finishes when the largest radius is reached. Each hit's result is chosen by distance from the
 * center.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A blast that spreads: after its delay the hit area grows at its growing speed up to its
	/// largest radius, hitting what the front reaches; the result depends on distance.
	/// </summary>
	public class ExplosionGrowingDeal : BaseDeal
	{
		private readonly GameObject m_explosionEffect;
		private readonly float m_explosionDelay;
		private readonly float m_explosionDamageDelay;
		private readonly float m_maxRadius;
		private readonly float m_radiusGrowingSpeed;
		private readonly DealResultOnHitWithDistance[] m_dealResultWithDistance;
		private bool m_exploded;

		public ExplosionGrowingDeal(DealDefineScript owner, int maxHitCount, GameObject preExplosionEffect, GameObject explosionEffect, Vector3 offset,
			float explosionDelay, float explosionDamageDelay, float maxRadius, float radiusGrowingSpeed,
			DealResultOnHitWithDistance[] dealResultWithDistance, bool meleeMultiHit, float dealInterval)
			: base(owner, 0f, meleeMultiHit, dealInterval, maxHitCount)
		{
			m_explosionEffect = explosionEffect;
			m_explosionDelay = explosionDelay;
			m_explosionDamageDelay = explosionDamageDelay;
			m_maxRadius = maxRadius;
			m_radiusGrowingSpeed = radiusGrowingSpeed;
			m_dealResultWithDistance = dealResultWithDistance;
			Transform.position += Transform.rotation * offset;
			// Starts at zero scale so nothing sized by this transform covers any area before
			// growth begins.
			Transform.localScale = Vector3.zero;
			m_damageEnabled = false;
			AttachEffect(preExplosionEffect);
		}

		public float Radius { get; private set; }

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			if (!m_exploded && m_elapsedTime >= m_explosionDelay)
			{
				m_exploded = true;
				SpawnEffect(m_explosionEffect, Transform.position, Transform.rotation);
			}
			if (m_elapsedTime < m_explosionDelay + m_explosionDamageDelay)
				return;
			m_damageEnabled = true;
			// Growth starts from zero at the damage start and is capped at m_maxRadius. With speed
			// 10, max 5 and frames of 0.1 s, it reaches 5 on the fifth frame and finishes on that
			// same frame.
			Radius = Mathf.Min(m_maxRadius, Radius + m_radiusGrowingSpeed * DeltaTime);
			// Scale equals the radius on every axis.
			Transform.localScale = Vector3.one * Radius;
			if (Radius >= m_maxRadius)
				Finish();
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			// Overrides the base result with the entry picked for this target's distance from the
			// center.
			dealResultOnHitWithDistance = DealResultOnHitWithDistance.Pick(m_dealResultWithDistance, CommonMath.GetDistance(Transform.position, target.Position));
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
