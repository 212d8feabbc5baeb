using UnityEngine;

namespace Assets.Script.Engine.Deals
{
	/// <summary>
	/// A shot fired in a random direction picked from the deal's seed (so every client picks the
	/// same): any way round, or within a fan ahead of the attacker.
	/// </summary>
	public class RandomBulletDeal : BaseDeal
	{
		public const float FanAngle = 90f;

		private readonly float m_speed;
		private readonly float m_maxDistance;
		private float m_distance;

		public RandomBulletDeal(DealDefineScript owner, GameObject bulletEffect, Vector3 offset, float rotateY, float speed, float maxDistance,
			bool meleeMultiHit, float dealInterval, int maxHitCount, RandomBulletType randomBulletType, int randomSeed)
			: base(owner, 0f, meleeMultiHit, dealInterval, maxHitCount)
		{
			m_speed = speed;
			m_maxDistance = maxDistance;
			var random = new System.Random(randomSeed);
			float spread = randomBulletType == RandomBulletType.Circle ? 360f : FanAngle;
			float angle = (float)random.NextDouble() * spread - (randomBulletType == RandomBulletType.Circle ? 0f : spread * 0.5f);
			Transform.position += Transform.rotation * offset;
			Transform.rotation = Quaternion.Euler(0f, Transform.rotation.eulerAngles.y + rotateY + angle, 0f);
			AttachEffect(bulletEffect);
		}

		public override void Update()
		{
			base.Update();
			if (m_finished)
				return;
			float step = m_speed * DeltaTime;
			Transform.position += Transform.forward * step;
			m_distance += step;
			if (m_distance >= m_maxDistance)
				Finish();
		}

		protected override bool DefaultLongRange
		{
			get { return true; }
		}
	}
}
