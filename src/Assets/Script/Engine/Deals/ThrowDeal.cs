/*
 * Throws a body from an offset start to the target's place, or a point ahead, jittered by the
 * larger of two radii. It moves along a straight line plus a vertical arc, with an optional shadow
 * kept on that line. Hits stay off in flight and a pre-explosion effect marks the landing spot. On
 * landing it turns hits on, spawns the destroy effect and, for the explosion option, fires the
 * owner's destroy deal. It finishes after a short hit time, or one second for multi-hit.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A thrown thing: it flies in an arc to the target's place (a little off at random, with a
	/// shadow on the ground under it) and lands there as a blast, a multi-hit blow or a single
	/// blow depending on its option.
	/// </summary>
	public class ThrowDeal : BaseDeal
	{
		public const float Gravity = 20f;
		protected const float LandingHitTime = 0.1f;

		protected readonly GameObject m_bulletDestroyEffect;
		protected readonly ThrowDealOption m_throwDealOption;
		private readonly GameObject m_shadow;
		private readonly Vector3 m_start;
		private readonly Vector3 m_destination;
		private readonly float m_flightTime;
		private readonly float m_verticalSpeed;
		private GameObject m_shadowInstance;
		private float m_landedTime = -1f;

		public ThrowDeal(DealDefineScript owner, GameObject preExplosionEffect, GameObject bulletEffect, GameObject bulletDestroyEffect, GameObject shadow,
			Vector3 offset, float speed, float verticalSpeed, ITarget target, float throwDestRandomRadius, ThrowDealOption throwDealOption,
			bool attachToTarget, float randomRadius)
			: base(owner, 0f, throwDealOption == ThrowDealOption.MeleeMulti, 0.2f, throwDealOption == ThrowDealOption.Melee ? 1 : 0)
		{
			m_bulletDestroyEffect = bulletDestroyEffect;
			m_throwDealOption = throwDealOption;
			m_shadow = shadow;
			m_start = Transform.position + Transform.rotation * offset;
			// Without a target, the throw lands 5 units ahead of the deal's forward direction.
			Vector3 destination = target != null ? target.Position : m_start + Transform.forward * 5f;
			float random = Mathf.Max(throwDestRandomRadius, randomRadius);
			if (random > 0f)
			{
				Vector2 circle = RandomInCircle(random);
				destination += new Vector3(circle.x, 0f, circle.y);
			}
			m_destination = destination;
			float distance = CommonMath.GetDistance(m_start, m_destination);
			// A zero or negative speed gives zero flight time, so the throw lands on its first
			// update.
			m_flightTime = speed > 0f ? distance / speed : 0f;
			// The default vertical speed makes the arc return to the line at the end: vT − gT²/2 =
			// 0 gives v = gT/2. For distance 10 and speed 5, T is 2 and v is 20, peaking 10 units
			// up at t = 1.
			m_verticalSpeed = verticalSpeed > 0f ? verticalSpeed : Gravity * m_flightTime * 0.5f;
			Transform.position = m_start;
			m_damageEnabled = false;
			owner.CollisionEnabled = false;
			SpawnEffect(preExplosionEffect, m_destination, Quaternion.identity);
			AttachEffect(bulletEffect);
			if (m_shadow != null)
				m_shadowInstance = GameObjectPool.Instantiate(m_shadow, m_start, Quaternion.identity, false);
		}

		public Vector3 Destination
		{
			get { return m_destination; }
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			if (m_landedTime < 0f)
			{
				// Time is clamped to the flight time so the last frame lands exactly on the
				// destination.
				float t = m_flightTime > 0f ? Mathf.Min(m_elapsedTime, m_flightTime) : 0f;
				float rate = m_flightTime > 0f ? t / m_flightTime : 1f;
				Vector3 position = Vector3.Lerp(m_start, m_destination, rate);
				// The arc is added on top of the straight line between start and destination, so
				// differing heights are handled by the lerp.
				position.y += m_verticalSpeed * t - 0.5f * Gravity * t * t;
				Transform.position = position;
				if (m_shadowInstance != null)
					m_shadowInstance.transform.position = Vector3.Lerp(m_start, m_destination, rate);
				if (rate >= 1f)
					Land();
				return;
			}
			// How long hits stay on after landing: one second for multi-hit, LandingHitTime
			// otherwise.
			float hitTime = m_throwDealOption == ThrowDealOption.MeleeMulti ? 1f : LandingHitTime;
			if (m_elapsedTime - m_landedTime >= hitTime)
				Finish();
		}

		/// <summary>
		/// Landing is virtual; an override must keep setting m_landedTime, or Update keeps treating
		/// the body as in flight.
		/// </summary>
		protected virtual void Land()
		{
			m_landedTime = m_elapsedTime;
			Transform.position = m_destination;
			if (m_shadowInstance != null)
				GameObjectPool.Destroy(m_shadowInstance);
			m_shadowInstance = null;
			SpawnEffect(m_bulletDestroyEffect, m_destination, Quaternion.identity);
			m_damageEnabled = true;
			m_owner.CollisionEnabled = true;
			if (m_throwDealOption == ThrowDealOption.Explosion)
				m_owner.FireDestroyDeal();
		}

		public override void OnDestroy()
		{
			// Removes the shadow if the deal is destroyed before landing.
			if (m_shadowInstance != null)
				GameObjectPool.Destroy(m_shadowInstance);
			m_shadowInstance = null;
			base.OnDestroy();
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
