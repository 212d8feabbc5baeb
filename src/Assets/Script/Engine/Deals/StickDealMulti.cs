/*
 * Moves the stick, holds the targets it catches and lets them go. Update first flies it forward,
 * then may pin it to the attacker's first weapon bone. CanHit narrows targets to the one given, if
 * any, and leaves out bosses when asked. OnHit holds only the targets it may move, while OnDestroy
 * releases each of them with the stick defeat before any destroy deal fires.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A stick that catches several targets: it may first fly as a shot for a while, then holds
	/// up to its count of targets (bosses only when allowed) for its maintain time and lets them
	/// fall by the stick defeat. An exploding stick fires its destroy deal when it lets go, on
	/// bosses too when asked; a releasing one may spare the targets' lives.
	/// </summary>
	public class StickDealMulti : BaseDeal
	{
		public const float BulletSpeed = 15f;

		private readonly bool m_keepMaintainTime;
		private readonly bool m_weakStick;
		private readonly StickDefeatType m_stickDefeatResult;
		private readonly bool m_doNotStickBoss;
		private readonly bool m_explosionStick;
		private readonly bool m_doExplodeToBoss;
		private readonly float m_bulletTypeTime;
		private readonly bool m_releaseDoNotKill;
		private readonly float m_knockdownDistance;
		private readonly CreatureScript m_target;
		private readonly bool m_followWeapon;
		private readonly List<CreatureScript> m_sticked = new List<CreatureScript>();
		private bool m_stuckBoss;

		public StickDealMulti(DealDefineScript owner, float maintainTime, int maxHitCount, bool keepMaintainTime, bool weakStick, StickDefeatType stickDefeatResult,
			bool doNotStickBoss, bool explosionStick, GameObject bulletEffect, bool doExplodeToBoss, float bulletTypeTime, bool releaseDoNotKill,
			float knockdownDistance, CreatureScript target, bool followWeapon)
			: base(owner, maintainTime, false, 0f, maxHitCount)
		{
			m_keepMaintainTime = keepMaintainTime;
			m_weakStick = weakStick;
			m_stickDefeatResult = stickDefeatResult;
			m_doNotStickBoss = doNotStickBoss;
			m_explosionStick = explosionStick;
			m_doExplodeToBoss = doExplodeToBoss;
			m_bulletTypeTime = bulletTypeTime;
			m_releaseDoNotKill = releaseDoNotKill;
			m_knockdownDistance = knockdownDistance;
			m_target = target;
			m_followWeapon = followWeapon;
			AttachEffect(bulletEffect);
		}

		public override void Update()
		{
			// Before the bullet time it flies at BulletSpeed; a bullet time of 0.4 seconds carries
			// it 15 × 0.4 = 6 units.
			if (m_elapsedTime < m_bulletTypeTime)
				Transform.position += Transform.forward * BulletSpeed * DeltaTime;
			else if (m_followWeapon && Attacker.m_weaponBoneInfo1.m_bone != null)
				Transform.position = Attacker.m_weaponBoneInfo1.m_bone.position;
			// The stick ends once the attack state ends, but only when something is held; the
			// return skips base.Update for that frame.
			if ((m_weakStick || !m_keepMaintainTime) && m_sticked.Count > 0 && Attacker.CurrentStateType != CreatureStateType.Attack)
			{
				Finish();
				return;
			}
			base.Update();
		}

		public override bool CanHit(CreatureScript target)
		{
			if (!base.CanHit(target))
				return false;
			// A given target is compared by reference, so no other creature can be caught.
			if (m_target != null && !ReferenceEquals(m_target, target))
				return false;
			return !(m_doNotStickBoss && CreatureTypeHelper.IsBoss(target.CreatureType));
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			// A boss is noted before the check below, so a boss that is not held still blocks the
			// explosion unless exploding on bosses is allowed.
			if (CreatureTypeHelper.IsBoss(target.CreatureType))
				m_stuckBoss = true;
			// Massive targets and those not under this client's control take the hit but are
			// neither held nor released.
			if (CreatureTypeHelper.IsMassive(target.CreatureType) || !target.IsUnderMyControl)
				return;
			m_sticked.Add(target);
			target.Stick(Transform);
		}

		public override void OnDestroy()
		{
			DefeatType defeat = m_owner.GetStickDefeatType(m_stickDefeatResult);
			foreach (CreatureScript creature in m_sticked)
			{
				if (!Util.IsNull(creature))
					creature.ReleaseStick(Attacker.RotationY + 180f, defeat, Attacker, m_knockdownDistance);
			}
			m_sticked.Clear();
			if (m_explosionStick && (!m_stuckBoss || m_doExplodeToBoss))
			{
				if (m_releaseDoNotKill)
					m_owner.FireDestroyDealWithDoNotKill(true);
				else
					m_owner.FireDestroyDeal();
			}
			base.OnDestroy();
		}
	}
}
