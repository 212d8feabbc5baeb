using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A beam from the attacker, held for its maintain time and hitting every interval. Its
	/// power grows the longer it is held, up to its largest value, once past its least apply
	/// time; a target hit often enough suffers the beam's meze (stun or knock).
	/// </summary>
	public class BeamDeal : BaseDeal
	{
		private readonly Vector3 m_offset;
		private readonly float m_accumulatePowerValue;
		private readonly float m_maxPowerValue;
		private readonly float m_minAccDamageApplyTime;
		private readonly BeamMezeType m_mezeType;
		private readonly int m_mezeHitCount;
		private readonly System.Collections.Generic.Dictionary<CreatureScript, int> m_hitsByTarget = new System.Collections.Generic.Dictionary<CreatureScript, int>();

		public BeamDeal(DealDefineScript owner, GameObject bulletEffect, Vector3 offset, float dealInterval, float maintainTime,
			float accumulatePowerValue, float maxPowerValue, float minAccDamageApplyTime, BeamMezeType mezeType, int mezeHitCount)
			: base(owner, maintainTime, true, dealInterval, 0)
		{
			m_offset = offset;
			m_accumulatePowerValue = accumulatePowerValue;
			m_maxPowerValue = maxPowerValue;
			m_minAccDamageApplyTime = minAccDamageApplyTime;
			m_mezeType = mezeType;
			m_mezeHitCount = mezeHitCount;
			AttachEffect(bulletEffect);
			Follow();
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			Follow();
			if (m_elapsedTime >= m_minAccDamageApplyTime)
				m_owner.AccumulatePowerValue = Mathf.Min(m_maxPowerValue, (m_elapsedTime - m_minAccDamageApplyTime) * m_accumulatePowerValue);
		}

		private void Follow()
		{
			Quaternion rotation = Quaternion.Euler(0f, Attacker.RotationY, 0f);
			Transform.position = Attacker.Position + rotation * m_offset;
			Transform.rotation = rotation;
		}

		public override void OnHit(CreatureScript target, out DealResultOnHitWithDistance dealResultOnHitWithDistance)
		{
			base.OnHit(target, out dealResultOnHitWithDistance);
			int hits;
			m_hitsByTarget.TryGetValue(target, out hits);
			m_hitsByTarget[target] = ++hits;
			if (m_mezeType == BeamMezeType.None || m_mezeHitCount <= 0 || hits != m_mezeHitCount)
				return;
			DefeatType defeat = m_mezeType == BeamMezeType.Stun ? DefeatType.Stun
				: m_mezeType == BeamMezeType.Knockback ? DefeatType.Knockback : DefeatType.Knockdown;
			dealResultOnHitWithDistance = new DealResultOnHitWithDistance(defeat, GroggyType.None, null, 0, 0f, 0f);
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
