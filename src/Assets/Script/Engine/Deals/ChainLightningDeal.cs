using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// Lightning that jumps on: it strikes the nearest enemy, then, a transmission delay later,
	/// the next one near the last struck, up to the last step; every strike lasts its maintain
	/// time.
	/// </summary>
	public class ChainLightningDeal : BaseDeal
	{
		public enum ChainLightningStep
		{
			FirstStep,
			SecondStep,
			ThirdStep,
			FourthStep,
			FifthStep
		}

		public const float JumpRange = 5f;

		private readonly ChainLightningStep m_step;
		private readonly float m_transmissionDelay;
		private CreatureScript m_struck;
		private float m_nextJump;
		private int m_jumps;

		public ChainLightningDeal(DealDefineScript owner, float maintainTime, float dealInterval, ChainLightningStep step, float transmissionDelay)
			: base(owner, maintainTime, false, dealInterval, 0)
		{
			m_step = step;
			m_transmissionDelay = transmissionDelay;
		}

		/// <summary>The number of strikes: one for the first step up to five for the last.</summary>
		public int StrikeCount
		{
			get { return (int)m_step + 1; }
		}

		public override void Update()
		{
			if (m_finished)
				return;
			m_elapsedTime += DeltaTime;
			if (m_jumps < StrikeCount && m_elapsedTime >= m_nextJump)
			{
				Vector3 from = Util.IsNull(m_struck) ? Attacker.Position : m_struck.Position;
				CreatureScript next = FindNext(from);
				if (next == null)
				{
					Finish();
					return;
				}
				m_jumps++;
				m_struck = next;
				m_nextJump = m_elapsedTime + m_transmissionDelay;
				Transform.position = next.Center;
				m_owner.ProcessHit(next);
			}
			if (m_jumps >= StrikeCount && m_elapsedTime >= m_nextJump + m_maintainTime)
				Finish();
		}

		private CreatureScript FindNext(Vector3 from)
		{
			return TargetFinder.FindNearest(from, JumpRange, false, creature => Attacker.IsAttackable(creature) && CanHit(creature));
		}

		/// <summary>The lightning strikes by itself; touching it does nothing.</summary>
		public override bool CanHitOnTriggerStay
		{
			get { return false; }
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
