/*
 * Places a blast at an offset, on the target, or jittered within a circle, with damage and
 * collision off and a pre-explosion effect attached. After the explosion delay it spawns the blast
 * effect. After the extra damage delay it enables hits for one short window, then fires the
 * owner's destroy deal and finishes. Each hit's result is picked by the target's distance from the
 * center.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A blast: after its delay it goes off (possibly on a random spot near its place, or on the
	/// target), hits for a moment after the damage delay, and the result of a hit depends on how
	/// far the target is from the center.
	/// </summary>
	public class ExplosionDeal : BaseDeal
	{
		/// <summary>
		/// Length in seconds of the single window in which the blast can hit.
		/// </summary>
		private const float HitWindow = 0.1f;

		private readonly GameObject m_explosionEffect;
		private readonly float m_explosionDelay;
		private readonly float m_explosionDamageDelay;
		private readonly DealResultOnHitWithDistance[] m_dealResultWithDistance;
		private readonly bool m_attachToTarget;
		private readonly ITarget m_target;
		private bool m_exploded;

		public ExplosionDeal(DealDefineScript owner, int maxHitCount, GameObject preExplosionEffect, GameObject explosionEffect, Vector3 offset,
			float randomRadius, float explosionDelay, float explosionDamageDelay, DealResultOnHitWithDistance[] dealResultWithDistance, bool attachToTarget, ITarget target)
			: base(owner, 0f, false, 0f, maxHitCount)
		{
			m_explosionEffect = explosionEffect;
			m_explosionDelay = explosionDelay;
			m_explosionDamageDelay = explosionDamageDelay;
			m_dealResultWithDistance = dealResultWithDistance;
			m_attachToTarget = attachToTarget;
			m_target = target;
			// Attaching to a present target uses its position and ignores the offset.
			Vector3 position = attachToTarget && target != null ? target.Position : Transform.position + Transform.rotation * offset;
			if (randomRadius > 0f)
			{
				Vector2 random = RandomInCircle(randomRadius);
				// The jitter is horizontal only: the circle's x and y become world x and z.
				position += new Vector3(random.x, 0f, random.y);
			}
			Transform.position = position;
			// Hits stay off until the damage window opens; both the deal flag and the owner's
			// collision are kept in step.
			m_damageEnabled = false;
			owner.CollisionEnabled = false;
			AttachEffect(preExplosionEffect);
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			// The blast follows the target only until it explodes, then stays where it went off.
			if (m_attachToTarget && m_target != null && !m_exploded)
				Transform.position = m_target.Position;
			if (!m_exploded && m_elapsedTime >= m_explosionDelay)
			{
				m_exploded = true;
				SpawnEffect(m_explosionEffect, Transform.position, Transform.rotation);
			}
			float damageStart = m_explosionDelay + m_explosionDamageDelay;
			// With delay 0.5 and damage delay 0.2, hits are on during [0.7, 0.8) and the deal
			// finishes at 0.8.
			bool hitting = m_elapsedTime >= damageStart && m_elapsedTime < damageStart + HitWindow;
			// Only a change is written, so the owner's collision is toggled twice at most.
			if (hitting != m_damageEnabled)
			{
				m_damageEnabled = hitting;
				m_owner.CollisionEnabled = hitting;
			}
			if (m_elapsedTime >= damageStart + HitWindow)
			{
				m_owner.FireDestroyDeal();
				Finish();
			}
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			// Replaces the base result with the entry picked for this target's distance from the
			// blast center.
			dealResultOnHitWithDistance = DealResultOnHitWithDistance.Pick(m_dealResultWithDistance, CommonMath.GetDistance(Transform.position, target.Position));
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
