/*
 * Rides the attacker's chosen weapon bone every frame and allows one hit. The hit target must
 * match the given target and be within the stick distance. A hit target that is not massive and is
 * under local control is stuck to the deal's transform. The stuck target is released either when a
 * weak stick sees the attacker leave its attack state, or when the deal is destroyed.
 */
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A blow that catches one target close enough to it and holds it on the weapon for its
	/// maintain time, then lets it fall by the stick defeat. A weak stick lets go early when the
	/// attack ends.
	/// </summary>
	public class StickDeal : BaseDeal
	{
		private readonly ITarget m_target;
		private readonly float m_stickEnableDistance;
		private readonly bool m_weakStick;
		private readonly StickDefeatType m_stickDefeatResult;
		private readonly float m_knockdownDistance;
		private readonly WeaponBoneInfo m_bone;
		private CreatureScript m_sticked;

		public StickDeal(DealDefineScript owner, ITarget target, float maintainTime, float stickEnableDistance, bool weakStick,
			StickDefeatType stickDefeatResult, float knockdownDistance)
			: base(owner, maintainTime, false, 0f, 1)
		{
			m_target = target;
			m_stickEnableDistance = stickEnableDistance;
			m_weakStick = weakStick;
			m_stickDefeatResult = stickDefeatResult;
			m_knockdownDistance = knockdownDistance;
			// Any bone type other than WeaponBone2 uses the first bone info.
			m_bone = owner.m_weaponBoneType == WeaponBoneType.WeaponBone2 ? owner.Attacker.m_weaponBoneInfo2 : owner.Attacker.m_weaponBoneInfo1;
		}

		public override void Update()
		{
			// The transform follows the bone before the base update, so anything stuck to it moves
			// with the weapon in the same frame.
			if (m_bone != null && m_bone.m_bone != null)
			{
				Transform.position = m_bone.m_bone.position;
				Transform.rotation = m_bone.m_bone.rotation;
			}
			if (m_weakStick && m_sticked != null && Attacker.CurrentStateType != CreatureStateType.Attack)
			{
				Release();
				Finish();
				return;
			}
			base.Update();
		}

		public override bool CanHit(CreatureScript target)
		{
			if (!base.CanHit(target))
				return false;
			// With a given target, every other creature is refused by reference.
			if (m_target != null && !ReferenceEquals(m_target, target))
				return false;
			// A zero or negative stick distance turns the range check off.
			return m_stickEnableDistance <= 0f || Vector3.Distance(Attacker.Position, target.Position) <= m_stickEnableDistance;
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			// Massive targets and targets not under local control still take the hit but are never
			// stuck.
			if (CreatureTypeHelper.IsMassive(target.CreatureType) || !target.IsUnderMyControl)
				return;
			m_sticked = target;
			target.Stick(Transform);
		}

		private void Release()
		{
			if (Util.IsNull(m_sticked))
				return;
			// The target is released facing opposite to the attacker's yaw, with the owner's
			// defeat type and the knockdown distance.
			m_sticked.ReleaseStick(Attacker.RotationY + 180f, m_owner.GetStickDefeatType(m_stickDefeatResult), Attacker, m_knockdownDistance);
			m_sticked = null;
		}

		/// <summary>
		/// Destroy always releases first, so a stuck target is never left attached to a removed
		/// deal.
		/// </summary>
		public override void OnDestroy()
		{
			Release();
			base.OnDestroy();
		}
	}
}
