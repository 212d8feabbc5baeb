/*
 * Places a box blast at an offset from the deal's transform, spawns its effect there, and lets the
 * base hit check run for two fixed steps. Any target whose position lies in a box that is offset
 * from the blast and turned with it is refused.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A box-shaped blast with a safe zone inside it: targets standing in the safe box are not
	/// hit.
	/// </summary>
	public class BoxDeal : BaseDeal
	{
		private readonly Vector3 m_safeZoneOffset;
		private readonly Vector3 m_safeZoneSize;
		private int m_fixedSteps;

		public BoxDeal(DealDefineScript owner, GameObject explosionEffect, Vector3 offset, Vector3 safeZoneOffset, Vector3 safeZoneSize)
			: base(owner, 0f, false, 0f, 0)
		{
			m_safeZoneOffset = safeZoneOffset;
			m_safeZoneSize = safeZoneSize;
			Transform.position += Transform.rotation * offset;
			SpawnEffect(explosionEffect, Transform.position, Transform.rotation);
		}

		public override bool CanHit(CreatureScript target)
		{
			return base.CanHit(target) && !InSafeZone(target.Position);
		}

		private bool InSafeZone(Vector3 position)
		{
			// Brings the target into the blast's rotated frame, then measures it from the safe box
			// center. A point is safe when every axis is within half the box size, edges included.
			// For example, size (4,2,4) gives half (2,1,2), so local (1.5,0,-2) is safe.
			Vector3 local = Quaternion.Inverse(Transform.rotation) * (position - Transform.position) - m_safeZoneOffset;
			Vector3 half = m_safeZoneSize * 0.5f;
			return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y && Mathf.Abs(local.z) <= half.z;
		}

		public override void FixedUpdate()
		{
			// Counts fixed steps: steps 1 and 2 pass and step 3 finishes, so the blast is present
			// for two fixed updates.
			if (++m_fixedSteps > 2)
				Finish();
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
