using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A deal carried along with the attacker as it charges: it follows the attacker for its
	/// maintain time and hits every interval; its power grows with the charge, and it fires its
	/// destroy deal after its delay.
	/// </summary>
	public class MoveDeal : BaseDeal
	{
		private readonly float m_moveSpeed;
		private readonly int m_preSubEffectID;
		private readonly int m_subEffectID;
		private readonly float m_explosionDelay;
		private readonly float m_accumulatePowerValue;
		private readonly float m_accDamageApplyTime;
		private bool m_exploded;

		public MoveDeal(DealDefineScript owner, float maintainTime, float moveSpeed, GameObject bulletEffect, float dealInterval,
			int preSubEffectID, int subEffectID, float explosionDelay, float accumulatePowerValue, float accDamageApplyTime)
			: base(owner, maintainTime, true, dealInterval, 0)
		{
			m_moveSpeed = moveSpeed;
			m_preSubEffectID = preSubEffectID;
			m_subEffectID = subEffectID;
			m_explosionDelay = explosionDelay;
			m_accumulatePowerValue = accumulatePowerValue;
			m_accDamageApplyTime = accDamageApplyTime;
			AttachEffect(bulletEffect);
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			Transform.position = Attacker.Position;
			Transform.rotation = Quaternion.Euler(0f, Attacker.RotationY, 0f);
			// The damage rises by the power value for every apply time the charge lasts.
			if (m_accDamageApplyTime > 0f)
				m_owner.AccumulatePowerValue = Mathf.Floor(m_elapsedTime / m_accDamageApplyTime) * m_accumulatePowerValue;
			if (!m_exploded && m_explosionDelay > 0f && m_elapsedTime >= m_explosionDelay)
			{
				m_exploded = true;
				m_owner.FireDestroyDeal();
			}
		}
	}
}
