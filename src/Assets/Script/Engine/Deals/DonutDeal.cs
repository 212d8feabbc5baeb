using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A ring-shaped area: it hits around its center for its maintain time, but not inside its
	/// inner circle (DealDefineScript leaves those targets out).
	/// </summary>
	public class DonutDeal : BaseDeal
	{
		private readonly float m_innerCircleRadius;

		public DonutDeal(DealDefineScript owner, float maintainTime, GameObject explosionEffect, float innerCircleRadius, bool meleeMultiHit, float dealInterval)
			: base(owner, maintainTime, meleeMultiHit, dealInterval, 0)
		{
			m_innerCircleRadius = innerCircleRadius;
			SpawnEffect(explosionEffect, Transform.position, Transform.rotation);
		}

		public float InnerCircleRadius
		{
			get { return m_innerCircleRadius; }
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
