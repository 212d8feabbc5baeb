/*
 * Homes an attached effect straight at the target's center at a fixed speed, facing it as it goes.
 * It finishes on its one allowed hit, or as soon as the target is null or dead.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>A shot that homes in on its target and ends when it hits it (or the target is gone).</summary>
	public class ChasingBulletDeal : BaseDeal
	{
		private readonly ITarget m_target;
		private readonly float m_speed;

		public ChasingBulletDeal(DealDefineScript owner, ITarget target, float speed, Vector3 offset, GameObject bulletEffect)
			: base(owner, 0f, false, 0f, 1)
		{
			m_target = target;
			m_speed = speed;
			Transform.position += Transform.rotation * offset;
			AttachEffect(bulletEffect);
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			if (m_target == null || m_target.IsDead)
			{
				Finish();
				return;
			}
			Vector3 aim = m_target.Center;
			Vector3 toTarget = aim - Transform.position;
			float step = m_speed * DeltaTime;
			// When the remaining gap fits in this frame's step, the shot snaps onto the center
			// instead of overshooting. It then waits there for the hit to finish it.
			if (toTarget.magnitude <= step)
			{
				Transform.position = aim;
				return;
			}
			Transform.rotation = Quaternion.LookRotation(toTarget);
			Transform.position += toTarget.normalized * step;
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			Finish();
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
