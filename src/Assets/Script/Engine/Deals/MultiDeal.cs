namespace Assets.Script.Engine.Deals
{
	/// <summary>A deal that only fires its list of deals, at once, and goes.</summary>
	public class MultiDeal : BaseDeal
	{
		private bool m_fired;

		public MultiDeal(DealDefineScript owner)
			: base(owner, 0f, false, 0f, 0)
		{
			m_damageEnabled = false;
		}

		public override void Update()
		{
			if (!m_fired)
			{
				m_fired = true;
				m_owner.FireMultiDeal();
			}
			Finish();
		}

		public override bool CanHit(CreatureScript target)
		{
			return false;
		}
	}
}
