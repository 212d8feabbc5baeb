/*
 * Moves a bullet each frame along its forward direction and counts the distance flown until it
 * reaches its longest distance. On a boomerang shot the first time that happens, the bullet turns
 * toward the attacker, resets the count and flies the same distance again. Turning comes from
 * either a timed chase of the target or a constant spin. Reaching the distance, or a hit that ends
 * it, goes through End, which leaves the destroy effect, fires the owner's destroy deal and
 * finishes.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A flying shot: it flies ahead at its speed (which may grow), may turn as it flies, may
	/// chase the target after a while and may come back like a boomerang. It ends at its longest
	/// distance, or at its first hit unless it keeps going, leaving its destroy effect and deal.
	/// </summary>
	public class BulletDeal : BaseDeal
	{
		private readonly float m_maxDistance;
		private float m_speed;
		private readonly float m_acceleration;
		private readonly float m_rotateSpeed;
		private readonly GameObject m_bulletDestroyEffect;
		private readonly float m_chaseTargetAfter;
		private readonly float m_chasingSpeed;
		private readonly float m_stopTimeBeforeChasing;
		private readonly bool m_boomerang;
		private readonly float m_acceleration2;
		private readonly float m_chasingTime;
		private float m_verticalSpeed;
		private readonly bool m_verticalLock;
		private readonly ITarget m_target;
		private readonly bool m_firstHitKeepGoing;
		private float m_distance;
		private bool m_returning;

		public BulletDeal(DealDefineScript owner, float maxDistance, float speed, float acceleration, float rotateSpeed, Vector3 offset, float rotateY,
			GameObject bulletEffect, GameObject bulletDestroyEffect, bool meleeMultiHit, float dealInterval, float chaseTargetAfter, int maxHitCount,
			float chasingSpeed, float stopTimeBeforeChasing, bool boomerang, float acceleration2, float chasingTime, float verticalSpeed, bool verticalLock,
			ITarget target, bool firstHitKeepGoing)
			: base(owner, 0f, meleeMultiHit, dealInterval, maxHitCount)
		{
			m_maxDistance = maxDistance;
			m_speed = speed;
			m_acceleration = acceleration;
			m_rotateSpeed = rotateSpeed;
			m_bulletDestroyEffect = bulletDestroyEffect;
			m_chaseTargetAfter = chaseTargetAfter;
			m_chasingSpeed = chasingSpeed;
			m_stopTimeBeforeChasing = stopTimeBeforeChasing;
			m_boomerang = boomerang;
			m_acceleration2 = acceleration2;
			m_chasingTime = chasingTime;
			m_verticalSpeed = verticalSpeed;
			m_verticalLock = verticalLock;
			m_target = target;
			m_firstHitKeepGoing = firstHitKeepGoing;
			Transform.position += Transform.rotation * offset;
			Transform.rotation = Quaternion.Euler(0f, Transform.rotation.eulerAngles.y + rotateY, 0f);
			AttachEffect(bulletEffect);
		}

		/// <summary>
		/// True only while the chase window is open. With chaseTargetAfter 1 and chasingTime 2, the
		/// bullet chases during [1, 3); a chasingTime of 0 or less keeps it chasing forever. A zero
		/// chaseTargetAfter or a null target disables chasing.
		/// </summary>
		private bool Chasing
		{
			get
			{
				return m_target != null && m_chaseTargetAfter > 0f && m_elapsedTime >= m_chaseTargetAfter
					&& (m_chasingTime <= 0f || m_elapsedTime < m_chaseTargetAfter + m_chasingTime);
			}
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			float deltaTime = DeltaTime;
			// A chasing bullet stops for a moment before it turns to its target.
			if (Chasing && m_elapsedTime < m_chaseTargetAfter + m_stopTimeBeforeChasing)
				return;

			// The bullet turns by at most m_chasingSpeed·deltaTime degrees of yaw a frame, so fast
			// targets can outturn it. A dead target drops to the spin branch.
			if (Chasing && !m_target.IsDead)
			{
				float yaw = TurnToward(Transform.rotation.eulerAngles.y, YawTo(Transform.position, m_target.Position), m_chasingSpeed * deltaTime);
				Transform.rotation = Quaternion.Euler(0f, yaw, 0f);
			}
			else if (m_rotateSpeed != 0f)
			{
				// Spins about the vertical axis at m_rotateSpeed degrees per second.
				Transform.rotation = Quaternion.Euler(0f, Transform.rotation.eulerAngles.y + m_rotateSpeed * deltaTime, 0f);
			}

			// The return leg of a boomerang uses the second acceleration.
			m_speed += (m_returning ? m_acceleration2 : m_acceleration) * deltaTime;
			// A negative speed is treated as zero for movement, so deceleration stops the bullet
			// instead of reversing it.
			float step = Mathf.Max(0f, m_speed) * deltaTime;
			Vector3 move = Transform.forward * step;
			if (!m_verticalLock)
				move.y += m_verticalSpeed * deltaTime;
			Transform.position += move;
			m_distance += step;

			if (m_distance < m_maxDistance)
				return;
			if (m_boomerang && !m_returning)
			{
				// Resetting the distance makes the return leg as long as the outward one. The turn
				// toward the attacker happens only here, not every frame, so a moving attacker can
				// be missed.
				m_returning = true;
				m_distance = 0f;
				Transform.rotation = Quaternion.Euler(0f, YawTo(Transform.position, Attacker.Position), 0f);
				return;
			}
			End();
		}

		private void End()
		{
			SpawnEffect(m_bulletDestroyEffect, Transform.position, Transform.rotation);
			m_owner.FireDestroyDeal();
			Finish();
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			// Ends on a hit unless the shot keeps going or is multi-hit. With no hit cap it ends
			// on the first hit; with a cap of 3 it ends once m_hitCount reaches 3.
			if (!m_firstHitKeepGoing && !m_multiHit && (m_maxHitCount <= 0 || m_hitCount >= m_maxHitCount))
				End();
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
