namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A deal that strikes every enemy of the attacker at once, one strike each interval, for as
	/// long as the attack lasts.
	/// </summary>
	public class OneForAllDeal : BaseDeal
	{
		private float m_nextStrike;

		public OneForAllDeal(DealDefineScript owner, float dealInterval)
			: base(owner, 0f, true, dealInterval, 0)
		{
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			if (Attacker.CurrentStateType != CreatureStateType.Attack)
			{
				Finish();
				return;
			}
			if (m_elapsedTime < m_nextStrike || Engine.Instance.CreatureRepository == null)
				return;
			m_nextStrike = m_elapsedTime + m_dealInterval;
			Attacker.OneForAllTimeStamp = m_elapsedTime;
			foreach (CreatureScript creature in Engine.Instance.CreatureRepository.ClonedTargets)
			{
				if (Attacker.IsAttackable(creature))
					m_owner.ProcessHit(creature);
			}
		}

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
