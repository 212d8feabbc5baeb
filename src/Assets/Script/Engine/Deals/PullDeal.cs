using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>An area that pulls what it touches toward its center for its maintain time.</summary>
	public class PullDeal : BaseDeal
	{
		private readonly float m_speed;

		public PullDeal(DealDefineScript owner, float maintainTime, float speed, Vector3 offset)
			: base(owner, maintainTime, true, 0f, 0)
		{
			m_speed = speed;
			Transform.position += Transform.rotation * offset;
			m_damageEnabled = false;
		}

		/// <summary>Every target inside is pulled each step; the pull does no damage.</summary>
		public override bool CanHit(CreatureScript target)
		{
			return !m_finished;
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			dealResultOnHitWithDistance = null;
			m_owner.Pull(target, m_speed * DeltaTime, Transform.position);
		}

		public override bool CanHitOnTriggerStay
		{
			get { return true; }
		}
	}
}
