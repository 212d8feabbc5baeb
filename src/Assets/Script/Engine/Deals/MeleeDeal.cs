namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// The blow of a weapon: the deal rides the weapon bone for its maintain time and hits what
	/// the blade passes; it ends early when the attack ends, unless it keeps its maintain time.
	/// </summary>
	public class MeleeDeal : BaseDeal
	{
		private readonly bool m_keepMaintainTime;
		private readonly WeaponBoneInfo m_bone;

		public MeleeDeal(DealDefineScript owner, float maintainTime, bool keepMaintainTime, bool meleeMultiHit, float dealInterval)
			: base(owner, maintainTime, meleeMultiHit, dealInterval, 0)
		{
			m_keepMaintainTime = keepMaintainTime;
			m_bone = owner.m_weaponBoneType == WeaponBoneType.WeaponBone2 ? owner.Attacker.m_weaponBoneInfo2 : owner.Attacker.m_weaponBoneInfo1;
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			if (!m_keepMaintainTime && Attacker.CurrentStateType != CreatureStateType.Attack)
			{
				Finish();
				return;
			}
			FollowBone();
		}

		protected void FollowBone()
		{
			if (m_bone == null || m_bone.m_bone == null)
				return;
			Transform.position = m_bone.m_bone.position;
			Transform.rotation = m_bone.m_bone.rotation;
		}
	}
}
