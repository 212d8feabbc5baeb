using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>A blow over an area in front of the attacker, for one physics step.</summary>
	public class MeleeAreaDeal : BaseDeal
	{
		private int m_fixedSteps;

		public MeleeAreaDeal(DealDefineScript owner, GameObject explosionEffect, Vector3 offset, int maxHitCount)
			: base(owner, 0f, false, 0f, maxHitCount)
		{
			Transform.position += Transform.rotation * offset;
			SpawnEffect(explosionEffect, Transform.position, Transform.rotation);
		}

		/// <summary>The area hits during the first two physics steps, then goes.</summary>
		public override void FixedUpdate()
		{
			if (++m_fixedSteps > 2)
				Finish();
		}
	}
}
