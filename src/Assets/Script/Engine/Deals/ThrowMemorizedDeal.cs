using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A throw at the place the target stood when the throw began (remembered then, not
	/// followed), landing with an explosion effect.
	/// </summary>
	public class ThrowMemorizedDeal : ThrowDeal
	{
		private readonly GameObject m_explosionEffect;

		public ThrowMemorizedDeal(DealDefineScript owner, GameObject preExplosionEffect, GameObject bulletEffect, GameObject explosionEffect, GameObject shadow,
			Vector3 offset, float speed, ITarget target, float throwDestRandomRadius, ThrowDealOption throwDealOption, bool attachToTarget, float randomRadius)
			: base(owner, preExplosionEffect, bulletEffect, null, shadow, offset, speed, 0f, target, throwDestRandomRadius, throwDealOption, attachToTarget, randomRadius)
		{
			m_explosionEffect = explosionEffect;
		}

		protected override void Land()
		{
			base.Land();
			SpawnEffect(m_explosionEffect, Destination, Quaternion.identity);
		}
	}
}
