/*
 * Keeps an area at a fixed offset from the attacker for its maintain time, turning the offset
 * around the attacker at the rotate speed, starting from the attacker's facing.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>An area that stays on the attacker for its maintain time, turning around it.</summary>
	public class MeleeAreaAttachedDeal : BaseDeal
	{
		private readonly Vector3 m_offset;
		private readonly float m_rotateSpeed;
		/// <summary>
		/// Current yaw in degrees; it starts at the attacker's RotationY and is not limited to
		/// 0–360.
		/// </summary>
		private float m_angle;

		public MeleeAreaAttachedDeal(DealDefineScript owner, Vector3 offset, float maintainTime, bool meleeMultiHit, float dealInterval, float rotateSpeed, GameObject bulletEffect)
			: base(owner, maintainTime, meleeMultiHit, dealInterval, 0)
		{
			m_offset = offset;
			m_rotateSpeed = rotateSpeed;
			m_angle = owner.Attacker.RotationY;
			AttachEffect(bulletEffect);
			Follow();
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			m_angle += m_rotateSpeed * DeltaTime;
			Follow();
		}

		private void Follow()
		{
			Quaternion rotation = Quaternion.Euler(0f, m_angle, 0f);
			// The offset is turned by the current angle, so with rotateSpeed 0 the area stays
			// where the attacker faced at creation.
			Transform.position = Attacker.Position + rotation * m_offset;
			Transform.rotation = rotation;
		}
	}
}
