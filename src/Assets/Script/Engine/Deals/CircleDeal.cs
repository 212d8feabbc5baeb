using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A shot that circles its start: it swings round at its speed, widening up to its largest
	/// radius, for its maintain time, pulling what it passes a little along.
	/// </summary>
	public class CircleDeal : BaseDeal
	{
		private readonly float m_speed;
		private readonly float m_maxRadius;
		private readonly Vector3 m_center;
		private float m_angle;

		public CircleDeal(DealDefineScript owner, float maintainTime, float speed, GameObject bulletEffect, float maxRadius, float angle,
			bool meleeMultiHit, float dealInterval, Vector3 offset)
			: base(owner, maintainTime, meleeMultiHit, dealInterval, 0)
		{
			m_speed = speed;
			m_maxRadius = maxRadius;
			m_center = Transform.position + Transform.rotation * offset;
			m_angle = Transform.rotation.eulerAngles.y + angle;
			AttachEffect(bulletEffect);
			Place();
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			m_angle += m_speed * DeltaTime;
			Place();
		}

		private void Place()
		{
			float radius = m_maintainTime > 0f ? m_maxRadius * Mathf.Clamp01(m_elapsedTime / m_maintainTime) : m_maxRadius;
			Quaternion rotation = Quaternion.Euler(0f, m_angle, 0f);
			Transform.position = m_center + rotation * Vector3.forward * radius;
			Transform.rotation = rotation;
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
